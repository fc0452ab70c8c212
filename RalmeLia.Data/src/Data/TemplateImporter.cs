/*
 * Imports data text into a collection in three steps. First the template engine converts the
 * template into a schema string. Then a format-specific schema parser maps that string to columns,
 * using the provider's model properties. Finally a data parser turns the data into model entries,
 * which the provider adds. The two public overloads differ only in whether plain models or model
 * entries are added. Both return the collection's count afterwards.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    public class TemplateImporter
    {
        public static int Import<TModel>(ICollection<IModelEntry<TModel>> dataSource, IDataTemplate template, string data)
        {
            var provider = new TemplateModelEntryImportProvider<TModel>(dataSource);

            return InternalImport<TModel>(provider, template, data);
        }

        public static int Import<TModel>(ICollection<TModel> dataSource, IDataTemplate template, string data)
        {
            var provider = new TemplateModelImportProvider<TModel>(dataSource);
            return InternalImport<TModel>(provider, template, data);
        }

        private static int InternalImport<TModel>(ITemplateImportProvider provider, IDataTemplate template, string data)
        {
            var engine = new DataTemplateEngine();
            var schemaStr = engine.Convert(template);

            var parser = TemplateImportSchemaParserFactory.Create(template.DataFormat);
            var schema = parser.Parse(schemaStr, provider);

            var dataParser = TemplateImportDataParserFactory.Create(template.DataFormat, typeof(TModel));
            var entries = dataParser.Parse(data, schema);

            return provider.Import(entries);
        }

    }
}
