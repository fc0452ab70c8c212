using System.Collections.Concurrent;

namespace PowerServer.Core;

/// <summary>
/// åº”ç”¨é…ç½®æ–‡ä»¶çš„é…ç½®é¡¹ã€‚å…¶ä¸­ Connection ä¸ºè¿æ¥æ± çš„åˆ†ç»„ç¼“å­˜åç§°ï¼Œè¯¦æƒ…è§ ConnectionGroupOptions çš„ç»“æ„å®šä¹?
/// </summary>
public class ConnectionOptions : ConcurrentDictionary<string, ConnectionGroupOptions>
{
	/// <summary>
	/// Section name these options bind from. Group keys are matched ignoring case.
	/// </summary>
	public const string Position = "Connections";

	public ConnectionOptions(): base(StringComparer.OrdinalIgnoreCase)
	{
	}
}
