namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// One embedded SQL statement: its handle, its group code ("00" to "09") and its text.
/// </summary>
public class ESqlMetadata
{
    public string Handle { get; set; } = string.Empty;

    public string GroupName { get; set; } = string.Empty;

    public string SqlText { get; set; } = string.Empty;
}
