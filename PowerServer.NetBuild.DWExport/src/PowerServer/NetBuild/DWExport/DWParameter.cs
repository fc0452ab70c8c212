/*
 * Settable options for writing generated output for one DataWindow: folder layout flags,
 * class-name and namespace settings, target directories and the metadata to write.
 */
using Microsoft.Extensions.Logging;
using PowerBuilder;
using PowerBuilder.CodeAnalysis;

namespace PowerServer.NetBuild.DWExport;

public class DWParameter
{
    public DWParameter()
    {
    }

    public bool CreatePbtFolder { get; set; }

    public bool CreatePblFolder { get; set; }

    public bool UniqueClassName { get; set; }

    public string Namespace { get; set; }

    public string TargetDirectory { get; set; }
    public bool NamesapceAppendSubFolder { get; set; }

    // Output SRD path.
    public string SrdTargetDirectory { get; set; }

    public IDWMetadata Metadata { get; set; }
}
