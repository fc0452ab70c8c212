namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// What one export writes: the statements, and the file "Namespace_FileName.cs" in TargetDirectory.
/// </summary>
public class ESqlParameter
{
    public string TargetDirectory { get; set; } = string.Empty;

    public string Namespace { get; set; } = string.Empty;

    public string FileName { get; set; } = string.Empty;

    public bool IsFastExport { get; set; }

    public bool IsIncrementExport { get; set; }

    public IEnumerable<ESqlMetadata> SqlMetadatas { get; set; } = new List<ESqlMetadata>();
}
