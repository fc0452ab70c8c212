namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// Access modifier of a generated member; the lowercased name is the keyword.
/// </summary>
public enum ESqlT4AccessModifier
{
    Public
}
