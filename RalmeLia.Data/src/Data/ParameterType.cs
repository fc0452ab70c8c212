/*
 * Internal kinds of parameter: raw text, parameter, value or other.
 */
namespace RalmeLia.Data
{
    internal enum ParameterType
    {
        Raw,
        Parameter,
        Value,
        Other
    }
}
