/*
 * Exports a datastore through a template by building an export provider from the template's format
 * and metadata provider; the template must be a DataTemplate.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    public class DwTemplateExporter
    {
        public static string Export(IDataStoreBase datastore, IDataTemplate template)
        {
            var engine = new DataTemplateEngine();
            var metaProdiver = ((DataTemplate)template).MetadataProvider;
            var provider = new DwTemplateExportProvider(datastore, template.DataFormat, metaProdiver);
            return engine.Build(template, provider);
        }
    }
}
