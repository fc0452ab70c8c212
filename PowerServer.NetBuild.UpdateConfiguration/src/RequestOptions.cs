namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Request options.
/// </summary>
public class RequestOptions
{
    /// <summary>
    /// Request Timeout in minutes.
    /// </summary>
    public int Timeout { get; set; } = 3600;
}
