/*
 * Picks the value formatter for a template's data format, Json or Xml. Any other format, such as
 * Text, throws NotSupportedException carrying the format name.
 */
namespace RalmeLia.Data
{
    internal class TemplateDataFormaterFactory
    {
        public static ITemplateDataFormater GetFormater(DataFormat format)
        {
            switch (format)
            {
                case DataFormat.Json:
                    return new JsonTemplateDataFormater();
                case DataFormat.Xml:
                    return new XmlTemplateDataFormater();
            }
            throw new System.NotSupportedException(format.ToString());
        }
    }
}
