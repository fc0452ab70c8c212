/*
 * Adapts the code-generator interface to a T4 template generator: CompileAsync passes the template
 * content, metadata and cancellation token to the injected generator and returns its task as is.
 */
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.DWExport
{
    internal class DWCodeGenerator : IDWCodeGenerator
    {
        private readonly IT4TemplateGenerator _templateGenerator;
        public DWCodeGenerator(IT4TemplateGenerator templateGenerator)
        {
            _templateGenerator = templateGenerator;
        }

        public Task<string> CompileAsync(string content, IDictionary<string, object> metadata, CancellationToken cancellationToken)
        {
            return _templateGenerator.CompileAsync(content, metadata, cancellationToken);
        }
    }
}
