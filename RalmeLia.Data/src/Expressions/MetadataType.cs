/*
 * Kinds of expression metadata: group, method, property, variable and parameter.
 */
namespace RalmeLia.Expressions
{
    public enum MetadataType
    {
        Group,
        Method,
        Property,
        Variable,
        Parameter
    }
}
