/*
 * Kinds of right side for a condition: parameter, value, clause or statement.
 */
namespace RalmeLia.Data
{
    public enum SqlRightType
    {
        Parameter,
        Value,
        Clause,
        Statement,
    }
}
