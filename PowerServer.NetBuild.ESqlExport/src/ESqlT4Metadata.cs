namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// What the template needs to emit one class of SQL fields.
/// </summary>
public class ESqlT4Metadata
{
    public string ClassName { get; set; } = string.Empty;

    public string Namespace { get; set; } = string.Empty;

    public IReadOnlyList<ESqlT4Field> Fields { get; set; } = new List<ESqlT4Field>();
}
