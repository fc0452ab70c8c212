/*
 * Prepares values for an XML template: dates, strings and byte arrays become XML-ready text, other
 * values pass through, and FormatRaw re-indents raw XML.
 */
using System;
using System.Security;
using System.Xml;

namespace RalmeLia.Data
{
    /// <summary>
    /// Xml 포멧
    /// </summary>
    class XmlTemplateDataFormater : TemplateDataFormater
    {
        /// <summary>
        /// 포멧
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object Format(object value)
        {
            // DateTime uses the sortable "s" pattern, which writes no offset; DateTimeOffset below
            // keeps its offset through zzz.
            if (value is DateTime)
            {
                var dateTime = (DateTime)value;

                return dateTime.ToString("s");
            }

            // Strings get XML special characters such as < and & replaced by entities.
            if (value is string)
            {
                return SecurityElement.Escape((string)value);
            }

            if (value is byte[])
            {
                var bytes = value as byte[];

                return Convert.ToBase64String(bytes);
            }

            if (value is DateTimeOffset)
            {
                return ((DateTimeOffset)value).ToString("yyyy-MM-ddTHH:mm:sszzz");
            }

            // Any other type, and null, is returned unchanged.
            return value;
        }

        /// <inheritdoc/>
        public override string FormatRaw(string raw)
        {
            // Malformed input makes LoadXml throw.
            var doc = new XmlDocument();
            doc.LoadXml(raw);

            return doc.GetIndentedXml();
        }
    }
}
