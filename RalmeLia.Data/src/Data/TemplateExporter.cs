/*
 * Renders a data source through a template. The source is normalized to a sequence and wrapped in
 * an export provider that carries the template's format and parameters, and the engine builds the
 * output from them.
 */
using RalmeLia.Data.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;

namespace RalmeLia.Data
{
    public class TemplateExporter
    {
        public static string Export(object dataSource, IDataTemplate template)
        {
            var engine = new DataTemplateEngine();

            var results = HandleDataSource(dataSource);

            // The cast requires the template to be a DataTemplate, because parameters live on its
            // internal metadata provider; any other IDataTemplate throws InvalidCastException
            // here.
            var metaProvider = ((DataTemplate)template).MetadataProvider;
            var providder = new TemplateModelExportProvider(results, template.DataFormat, metaProvider);
            return engine.Build(template, providder);
        }

        private static IEnumerable<object> HandleDataSource(object dataSource)
        {
            // A single object becomes a one-element list typed by its runtime type, so the
            // provider can infer the model type from it. Primitives, decimal and string are
            // rejected, and null becomes an empty list.
            var result = dataSource as IEnumerable<object>;
            if (result == null)
            {
                if (dataSource != null)
                {
                    Type columnType = dataSource.GetType();
                    if (columnType.IsPrimitive || columnType == typeof(decimal) || columnType == typeof(string))
                    {
                        throw new NotSupportedException(Resource.TEMPLATEEXPORT_NOTSUPPORT_DATASOURCE);
                    }
                    result = (IEnumerable<object>)Activator.CreateInstance(typeof(List<>).MakeGenericType(columnType));
                    ((IList)result).Add(dataSource);
                }
                else
                {
                    result = new List<object>();
                }
            }

            return result;
        }
    }
}
