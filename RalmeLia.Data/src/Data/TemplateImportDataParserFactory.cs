/*
 * Creates the data parser for a template format, closing the generic parser type over the model
 * type at run time, so callers holding only a Type get a typed parser. Other formats throw
 * NotSupportedException.
 */
using System;

namespace RalmeLia.Data
{
    internal class TemplateImportDataParserFactory
    {
        public static ITemplateImportDataParser Create(DataFormat dataFormat, Type modelType)
        {
            switch (dataFormat)
            {
                case DataFormat.Json:
                    return (ITemplateImportDataParser)Activator.CreateInstance(typeof(JsonTemplateImportDataParser<>).MakeGenericType(modelType));
                case DataFormat.Xml:
                    return (ITemplateImportDataParser)Activator.CreateInstance(typeof(XmlTemplateImportDataParser<>).MakeGenericType(modelType));
            }
            throw new NotSupportedException(dataFormat.ToString());
        }
    }
}
