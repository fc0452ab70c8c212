/*
 * Serializes an XmlDocument to a string through an XmlWriter with indentation turned on, which
 * FormatRaw uses to re-indent raw XML.
 */
using System.IO;
using System.Xml;

namespace RalmeLia.Data
{
    internal static class XmlDocumentExtentions
    {
        public static string GetIndentedXml(this XmlDocument doc)
        {
            var stringBuilder = new System.Text.StringBuilder();
            var settings = new XmlWriterSettings { Indent = true };

            using (var writer = XmlWriter.Create(stringBuilder, settings))
            {
                doc.Save(writer);
                return stringBuilder.ToString();
            }
        }
    }
}
