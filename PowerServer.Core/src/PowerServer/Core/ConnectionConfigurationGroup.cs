namespace PowerServer.Core;

/// <summary>
/// è¡¨ç¤ºä¸€ç»„æ•°æ®åº“è¿æ¥é…ç½®
/// </summary>
public class ConnectionConfigurationGroup
{
	private string _CacheGroup = string.Empty;

	private ICollection<ConnectionConfigurationItem> _Items = new List<ConnectionConfigurationItem>();

	/// <summary>
	/// Chains to the full constructor so a new group always has an empty name and its own empty
	/// list.
	/// </summary>
	public ConnectionConfigurationGroup() : this(string.Empty)
	{
	}

	public ConnectionConfigurationGroup(string cacheGroup): this(cacheGroup, new List<ConnectionConfigurationItem>())
    {
    }

	/// <summary>
	/// Items is copied into a new list, so later changes to the passed sequence do not reach the
	/// group; a null sequence throws from ToList.
	/// </summary>
	public ConnectionConfigurationGroup(string cacheGroup, IEnumerable<ConnectionConfigurationItem> items)
	{
		Items = items.ToList();
		CacheGroup = cacheGroup;
	}

	/// <summary>
	/// é…ç½®ç»„çš„åç§°
	/// </summary>
	public string CacheGroup { get => _CacheGroup; set => _CacheGroup = value; }

	/// <summary>
	/// é…ç½®ç»„ä¸­çš„é¡¹
	/// </summary>
	public ICollection<ConnectionConfigurationItem> Items { get => _Items; set => _Items = value; }

	/// <summary>
	/// A configuration-file entry: the key names the group and each cache name in the value becomes
	/// one item.
	/// </summary>
	public static implicit operator ConnectionConfigurationGroup(KeyValuePair<string, ConnectionGroupOptions> entry)
		=> new(entry.Key, entry.Value.Select(c => new ConnectionConfigurationItem(c.Key, c.Value)));
}
