namespace PowerServer.NetBuild.DWExport;

/// <summary>
/// How far a DataWindow got: parsed (DWCompleted), typed from the database (DBCompleted, the ones
/// exported) or failed.
/// </summary>
public enum DWStatus
{
    None,
    DWCompleted,
    DBCompleted,
    Error,
}

/// <summary>
/// What the export does with a model file that exists: overwrite it, keep it, write the model and
/// its templates under free names (Create) or replace a same-name file (ReplaceSameNameFile).
/// </summary>
public enum SaveModel
{
    Overwrite,
    Ignore,
    Create,
    ReplaceSameNameFile,
}

/// <summary>
/// Whether the models' namespace gets the target and library folders appended.
/// </summary>
public enum NamespaceModel
{
    Default,
    AppendSubFolder,
}

/// <summary>
/// The kind of a source to export. The command line sets PbmFolder (a folder of exported sources,
/// PBLFolder) or PbworkspaceFile (a workspace and all its targets).
/// </summary>
public enum ParseSourceType
{
    PBT,
    PBL,
    PBLFolder,
    PbmFolder = PBLFolder,
    PbworkspaceFile,
}

/// <summary>
/// What a rendered attribute is wrapped in.
/// </summary>
public enum NoteType
{
    Line,
    Region,
}

/// <summary>
/// Access modifier of a generated member; the lowercased name is the keyword.
/// </summary>
public enum DWT4AccessModifier
{
    Public,
}

/// <summary>
/// What the export of one DataWindow wrote.
/// </summary>
public class ExportResult
{
    public bool Complete { get; set; }

    public SaveModel SaveModel { get; set; }

    public string ModelFilePath { get; set; }

    public List<string> TemplateFilePaths { get; set; }

    public string SrdFilePath { get; set; }
}

/// <summary>
/// The sources a database connection serves: those under ScopePath at the given level (pbw, pbt,
/// pbl, ...), or any source (AnyScope).
/// </summary>
public class UseScope
{
    public UseScope(bool anyScope, string scope, string scopePath)
    {
        AnyScope = anyScope;
        Scope = scope;
        ScopePath = scopePath;
    }

    public bool AnyScope { get; }

    public string Scope { get; }

    public string ScopePath { get; }
}
