/*
 * Tells where a condition belongs: a join's ON clause, WHERE or HAVING.
 */
namespace RalmeLia.Data
{
    internal enum SqlConditionType
    {
        JoinOn,
        Where,
        Having
    }
}
