using System.Text;
using Microsoft.AspNetCore.Mvc.Formatters;

namespace RalmeLia.Data.AspNetCore;

/// <summary>
/// Base of the output formatters that write a data object as XML; a subclass chooses its types
/// in CanWriteType and writes the body itself.
/// </summary>
public abstract class XmlOutputFormatter : TextOutputFormatter
{
    protected XmlOutputFormatter()
    {
        SupportedEncodings.Add(Encoding.UTF8);
        SupportedMediaTypes.Add("application/xml");
        SupportedMediaTypes.Add("text/xml");
        SupportedMediaTypes.Add("application/*+xml");
    }
}
