/*
 * Builds a string from a template and an export provider, or converts a template alone.
 */
namespace RalmeLia.Data;

internal interface IDataTemplateEngine
{
    string Build(IDataTemplate template, ITemplateExportProvider provider);

    string Convert(IDataTemplate template);
}
