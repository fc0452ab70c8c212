/*
 * Imports a data string into a datastore through a template. The template engine converts the
 * template, a schema parser for its format reads that content against the datastore's columns, and
 * a data parser for the datastore's model type turns the data into entries. The public Import
 * takes every entry, and the internal one keeps only rows from startRow to endRow.
 */
using RalmeLia.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace DallaVo.Data
{
    public class DwTemplateImporter
    {
        public static int Import(IDataStoreBase dataStore, IDataTemplate template, string data)
        {
            var provider = new DwTemplateImportProvider(dataStore);
            var entries = GetModelEntries(dataStore, template, provider, data);
            return provider.Import(entries);
        }

        /// <summary>
        /// Both bounds are zero-based, and an endRow of -1 imports through to the last entry.
        /// </summary>
        internal static int Import(IDataStoreBase dataStore, IDataTemplate template, string data, int startRow, int endRow)
        {
            var setting = new DataFormatSetting
            {
                StartRow = startRow,
                EndRow = endRow
            };
            var provider = new DwTemplateImportProvider(dataStore);
            var entries = GetModelEntries(dataStore, template, provider, data);
            return provider.Import(entries, setting);
        }

        private static IEnumerable<IModelEntry> GetModelEntries(
            IDataStoreBase dataStore, 
            IDataTemplate template,
            ITemplateImportProvider importProvider, string data)
        {
            var converter = new DataTemplateEngine();
            var content = converter.Convert(template);
            var schema = TemplateImportSchemaParserFactory.Create(template.DataFormat).Parse(content, importProvider);
            var parser = TemplateImportDataParserFactory.Create(template.DataFormat, dataStore.DwMeta.ModelType);
            return parser.Parse(data, schema);
        }
    }
}
