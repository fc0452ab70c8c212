/*
 * Pairs a cache name with its ConnectionConfiguration. The parameterless constructor starts with
 * an empty name and a new default configuration. The other constructor stores both arguments as
 * given, without copying the configuration.
 */
namespace PowerServer.Core;

/// <summary>
/// è¿æ¥é…ç½®çš„é¡¹
/// </summary>
public class ConnectionConfigurationItem
{
	private string _CacheName;

	private ConnectionConfiguration _Configuration;

	public ConnectionConfigurationItem()
	{
		CacheName = string.Empty;
		Configuration = new ConnectionConfiguration();
	}

	public ConnectionConfigurationItem(string cacheName, ConnectionConfiguration configuration)
	{
		// No null check is made, so a null argument is stored as is.
		CacheName = cacheName;
		Configuration = configuration;
	}

	/// <summary>
	/// è¿æ¥ç¼“å­˜çš„åç§?
	/// </summary>
	public string CacheName { get => _CacheName; set => _CacheName = value; }

	/// <summary>
	/// è¿æ¥ç¼“å­˜çš„é…ç½®é¡¹è¯¦æƒ…ã€‚å¯ä»?json ç¤ºä¾‹ä¸­é…ç½®ã€‚
	/// </summary>
	public ConnectionConfiguration Configuration { get => _Configuration; set => _Configuration = value; }
}
