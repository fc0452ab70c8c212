using System.Text;
using Microsoft.AspNetCore.Mvc.Formatters;

namespace RalmeLia.Data.AspNetCore;

/// <summary>
/// Base of the output formatters that write a data object as JSON; a subclass chooses its types
/// in CanWriteType and writes the body itself.
/// </summary>
public abstract class JsonOutputFormatter : TextOutputFormatter
{
    protected JsonOutputFormatter()
    {
        SupportedEncodings.Add(Encoding.UTF8);
        SupportedMediaTypes.Add("application/json");
        SupportedMediaTypes.Add("text/json");
        SupportedMediaTypes.Add("application/*+json");
    }
}
