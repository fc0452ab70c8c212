using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.DWExport;

/// <summary>
/// The database configuration the calling tool passes (--DBConfig): the connections of each
/// environment, and which environment is active. Environment names ignore case.
/// </summary>
internal class DBConfigModel
{
    public string ActiveEnvironment { get; set; } = string.Empty;

    public Dictionary<string, DBConfigEnvironment> Environments { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}

internal class DBConfigEnvironment
{
    public List<ConnectionModel> Connections { get; set; } = new();
}
