/*
 * Declares formatting of template data: Format maps an object value, and FormatRaw maps raw text
 * to a string.
 */
namespace RalmeLia.Data
{
    internal interface ITemplateDataFormater
    {
        object Format(object value);
        string FormatRaw(string raw);
    }
}
