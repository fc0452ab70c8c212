/*
 * Declares an UPDATE builder. It targets a table, optionally with a schema, and sets columns from
 * a value, a parameter, a raw clause, a nested builder, or a whole raw SET text. It inherits from,
 * join, where and the later stages, so an UPDATE can have a FROM, joins and conditions.
 */
namespace RalmeLia.Data;

public interface ISqlUpdateBuilder
    : ISqlFromBuilder, ISqlJoinBuilder, ISqlWhereBuilder, ISqlGroupBuilder, ISqlHavingBuilder, ISqlOrderBuilder
{
    /// <summary>
    /// Sets the target table of the UPDATE.
    /// </summary>
    ISqlUpdateBuilder Update(string table);

    ISqlUpdateBuilder Update(string table, string schema);

    // Set Value
    ISqlUpdateBuilder SetValue(string columnName, object value);

    // Set Parameter
    ISqlUpdateBuilder Set(string columnName, ISqlParameter parameter);

    // Set clause
    ISqlUpdateBuilder Set(string columnName, string clause);

    // Set QueryBuilder
    ISqlUpdateBuilder Set(string columnName, ISqlBuilder queryBuilder);

    /// <summary>
    /// Raw SET text that is used as written instead of column-by-column assignments.
    /// </summary>
    ISqlUpdateBuilder SetRaw(string setRaw);
}
