using System.Collections.Concurrent;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Provide configuration of connectioin.
/// </summary>
public class ConnectionOptions : ConcurrentDictionary<string, ConnectionGroupOptions>
{
    /// <summary>
    /// Configuration section path.
    /// </summary>
    public const string Position = "Connections";

    /// <summary>
    /// Initialize a new instance of ConnectionOptions class.
    /// </summary>
    public ConnectionOptions()
        : base(StringComparer.OrdinalIgnoreCase)
    {
    }
}

/// <summary>
/// Provide group of connection configuration.
/// </summary>
public class ConnectionGroupOptions : ConcurrentDictionary<string, ConnectionConfiguration>
{
    /// <summary>
    /// Initialize a new instance of ConnectionGroupOptions class.
    /// </summary>
    public ConnectionGroupOptions()
        : base(StringComparer.OrdinalIgnoreCase)
    {
    }
}

/// <summary>
/// ConnectionConfigurationGroup.
/// </summary>
public class ConnectionConfigurationGroup
{
    /// <summary>
    /// This creates an empty group with an empty identifier, which a deserializer needs.
    /// </summary>
    public ConnectionConfigurationGroup() : this(string.Empty)
    { }

    /// <summary>
    /// Initialize an new instance of ConnectionConfigurationGroup class.
    /// </summary>
    /// <param name="cacheGroup"></param>
    public ConnectionConfigurationGroup(string cacheGroup) : this(cacheGroup, new List<ConnectionConfigurationItem>())
    { }

    /// <summary>
    /// Initialize an new instance of ConnectionConfigurationGroup class.
    /// </summary>
    /// <param name="cacheGroup"></param>
    /// <param name="items"></param>
    public ConnectionConfigurationGroup(string cacheGroup, IEnumerable<ConnectionConfigurationItem> items)
    {
        // ToList copies the sequence, so later changes to the caller's collection do not affect
        // this group. A null items argument throws.
        Items = items.ToList();
        CacheGroup = cacheGroup;
    }

    /// <summary>
    /// Identifier of connection group.
    /// </summary>
    public string CacheGroup { get; set; }

    /// <summary>
    /// ConnectionConfigurationGroup item.
    /// </summary>
    public ICollection<ConnectionConfigurationItem> Items { get; set; }
}

/// <summary>
/// Provide content of connection configuration.
/// </summary>
public class ConnectionConfigurationItem
{
    /// <summary>
    /// Initialize an new instance of ConnectionConfigurationItem class.
    /// </summary>
    public ConnectionConfigurationItem()
    {
        // Empty defaults avoid null members when the item is deserialized.
        CacheName = string.Empty;
        Configuration = new ConnectionConfiguration();
    }

    /// <summary>
    /// Initialize an new instance of ConnectionConfigurationItem class.
    /// </summary>
    /// <param name="cacheName"></param>
    public ConnectionConfigurationItem(string cacheName, ConnectionConfiguration configuration)
    {
        CacheName = cacheName;
        Configuration = configuration;
    }

    /// <summary>
    /// Identifier of database which one application wants to connect.
    /// </summary>
    public string CacheName { get; set; }

    /// <summary>
    /// Connection options.
    /// </summary>
    public ConnectionConfiguration Configuration { get; set; }
}
