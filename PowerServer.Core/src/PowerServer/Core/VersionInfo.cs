namespace PowerServer.Core;

/// <summary>
/// The version of the server, as its settings give it; reported to the licence server.
/// </summary>
public class VersionInfo
{
    public string Version { get; set; } = string.Empty;

    public string Build { get; set; } = string.Empty;

    public string Revision { get; set; } = string.Empty;
}
