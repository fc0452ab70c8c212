namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Provide options of session.
/// </summary>
public class SessionOptions
{
    /// <summary>
    /// Timeout in minutes.
    /// </summary>
    public int Timeout { get; set; } = 3600;
}
