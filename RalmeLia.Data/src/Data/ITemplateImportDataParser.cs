/*
 * Declares parsing of import text into model entries, guided by a TemplateImportSchema.
 */
namespace RalmeLia.Data
{
    using System.Collections.Generic;

    internal interface ITemplateImportDataParser
    {
        IEnumerable<IModelEntry> Parse(string data, TemplateImportSchema schema);
    }
}
