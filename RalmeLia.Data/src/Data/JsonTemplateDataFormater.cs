/*
 * Turns evaluated values into JSON literal text for templates. Null becomes null; strings, Guids
 * and dates are quoted; byte arrays become quoted Base64; and booleans become lower-case true or
 * false.
 */
using System;

namespace RalmeLia.Data
{
    internal class JsonTemplateDataFormater : TemplateDataFormater
    {
        public override object Format(object value)
        {
            if (value == null) return "null";

            if (value is string str)
            {
                return "\"" + str.Replace("\"", "\\\"") + "\"";
            }
            else if (value is byte[] bytes)
            {
                return "\"" + Convert.ToBase64String(bytes) + "\"";
            }
            else if (value is bool boolValue)
            {
                return boolValue.ToString().ToLower();
            }
            else if (value is Guid guid)
            {
                return "\"" + guid.ToString() + "\"";
            }
            else if (value is DateTime dt)
            {
                return "\"" + dt.ToString() + "\"";
            }
            else
            {
                // Any other value, such as a number, is returned as the object itself for the
                // engine to write.
                return value;
            }
        }
    }
}
