/*
 * Carries the settings for one export run: the workspace and source paths, namespace and folder
 * choices, cache and republish switches, and connection lists at run, source and pbl level.
 * DWExportService fills it and DWExportExecutor reads it, and the executor's cache setup can turn
 * Republish on by itself.
 */
using PowerBuilder.CodeAnalysis;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.DWExport;

internal class DWConverterParameter
{
    public DWConverterParameter()
    {
        // Both lists start empty, so ParseAsync can call IgnoreAttributes.Contains without a null
        // check. The Connection lists are not created here and may stay null.
        IgnoreAttributes = new List<string>();
        ParseSources = new List<ParseSource>();
    }

    public string PbwPath { get; set; }
    public string Namespace { get; set; }
    public NamespaceModel NamespaceModel { get; set; }
    public string? ModelTargetDirectory { get; set; }

    public SaveModel SaveModel { get; set; } = SaveModel.Overwrite;

    public string? SrdTargetDirectory { get; set; }
    public bool GeneralColumnsPlaceholder { get; set; }
    public bool CreatePbtDirectory { get; set; }
    public bool CreatePblDirectory { get; set; }

    public bool IsPowerCloudService { get; set; }

    public bool Republish { get; set; }
    public string CacheDirectory { get; set; }
    public List<string> IgnoreAttributes { get; set; }

    public List<ConnectionModel> Connection { get; set; }

    public List<ParseSource> ParseSources { get; set; }
}

internal class ParseSource
{
    public ParseSource()
    {
        Pbls = new List<Pbl>();
    }

    public string SourcePath { get; set; }
    public ParseSourceType Type { get; set; }
    public List<ConnectionModel> Connection { get; set; }
    public List<Pbl> Pbls { get; set; }
}

internal class Pbl
{
    public string PblPath { get; set; }
    public List<ConnectionModel> Connection { get; set; }
}
