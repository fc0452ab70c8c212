namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Maps a cloud transaction name to a connection by its CacheName. The default is empty.
/// </summary>
public class TransactionConfiguration
{
    /// <summary>
    /// Cache name.
    /// </summary>
    public string CacheName { get; set; } = string.Empty;
}
