/*
 * Internal source kinds for a table: a table name, a clause or a statement.
 */
namespace RalmeLia.Data
{
    internal enum SqlTableType
    {
        TableName,
        Clause,
        Statement,
    }
}
