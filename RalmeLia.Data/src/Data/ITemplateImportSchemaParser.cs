/*
 * Declares building a TemplateImportSchema from template text, with an ITemplateImportProvider
 * passed to the parser.
 */
namespace RalmeLia.Data
{
    internal interface ITemplateImportSchemaParser
    {
        TemplateImportSchema Parse(string template, ITemplateImportProvider provider);
    }
}
