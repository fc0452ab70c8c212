namespace PowerServer.Tools.Sdk;

/// <summary>
/// Settings shared by every command. Blank project directories resolve through
/// CommonOptionsExtensions.
/// </summary>
public abstract class CommonOptions
{
    public string? AppModelsProjectDirectory { get; set; }
   
    public string? ServerAPIsProjectDirectory { get; set; }
    
    public string? UserExtensionsProjectDirectory { get; set; }

    public string ApplicationName { get; set; } = string.Empty;

    /// <summary>
    /// Solution file(.sln) directory
    /// </summary>
    public string SolutionDirectory { get; set; } = string.Empty;

    public string AuthType { get; set; } = string.Empty;
}

public class DWExportOptions : CommonOptions
{
    public bool Republish { get; set; } 

    public string? Namespace { get; set; }

    public string? SourceType { get; set; }

    public string? SourcePath { get; set; }

    public string? DBConfig { get; set; }

    public string? CacheDirectory { get; set; }
    
    public bool CreatePblDirectory { get; set; } = false;

    public bool GeneralColumnsPlaceholder { get; set; } = false;
}

public class ESqlExportOptions : CommonOptions
{
    public bool Republish { get; set; }

    /// <summary>
    /// A non-blank ESqlFolder switches to fast export. Otherwise ESqlFile is used.
    /// </summary>
    public bool IsFastExport => !String.IsNullOrWhiteSpace(ESqlFolder);

    public string ESqlFile { get; set; } = string.Empty;

    /// <summary>
    /// The folder where the est files are located.
    /// </summary>
    public string ESqlFolder { get; set; } = String.Empty;

    /// <summary>
    /// The namespace of the generated service.
    /// </summary>
    public string Namespace { get; set; } = string.Empty;

    /// <summary>
    /// The cache directory is used for optimize the performance of the export command.
    /// </summary>
    public string CacheDirectory { get; set; } = string.Empty;
}
