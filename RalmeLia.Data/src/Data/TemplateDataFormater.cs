/*
 * Base formatter that passes values and raw text through unchanged; format-specific subclasses
 * override only what they need.
 */
namespace RalmeLia.Data
{
    internal abstract class TemplateDataFormater : ITemplateDataFormater
    {
        public virtual object Format(object value)
        {
            return value;
        }
        public virtual string FormatRaw(string raw)
        {
            return raw;
        }
    }
}
