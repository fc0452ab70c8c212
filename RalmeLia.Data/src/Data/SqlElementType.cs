/*
 * Internal kinds of SQL builder element: table and column, then WHERE, GROUP BY, HAVING, JOIN and
 * ORDER BY, then set-column, raw string and statement.
 */
namespace RalmeLia.Data
{
    internal enum SqlElementType
    {
        Table,
        Column,
        Where,
        Condition,
        GroupBy,
        Having,
        Join,
        OrderBy,
        SetColumn,
        RawString,
        Statement
    }
}
