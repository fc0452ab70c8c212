/*
 * Chooses the schema parser for a template format, Json or Xml; any other format throws
 * NotSupportedException carrying the format name.
 */
using RalmeLia.Data.Properties;
using System;

namespace RalmeLia.Data
{
    internal class TemplateImportSchemaParserFactory
    {
        public static ITemplateImportSchemaParser Create(DataFormat dataFormat)
        {
            switch (dataFormat)
            {
                case DataFormat.Json:
                    return new JsonTemplateImportSchemaParser();
                case DataFormat.Xml:
                    return new XmlTemplateImportSchemaParser();
            }
            throw new NotSupportedException(dataFormat.ToString());
        }
    }
}
