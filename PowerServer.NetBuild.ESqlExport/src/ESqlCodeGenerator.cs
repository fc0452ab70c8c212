using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// Thin adapter exposing the T4 template generator as IESqlCodeGenerator.
/// </summary>
internal class ESqlCodeGenerator : IESqlCodeGenerator
{
    private readonly IT4TemplateGenerator _templateGenerator;

    public ESqlCodeGenerator(IT4TemplateGenerator templateGenerator)
    {
        _templateGenerator = templateGenerator;
    }

    public Task<string> CompileAsync(string template, IDictionary<string, object> metadata, CancellationToken cancellationToken)
    {
        // Passes the call through unchanged, so template, metadata and cancellation token reach
        // the T4 generator as given.
        return _templateGenerator.CompileAsync(template, metadata, cancellationToken);
    }
}
