/*
 * SQL parameter that also knows its parameter name and the placeholder name.
 */
namespace RalmeLia.Data
{
    internal interface ISqlBuilderParameter : ISqlParameter
    {
        string ParameterName { get; }

        string PlaceholdName { get; }
    }
}
