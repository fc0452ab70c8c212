/*
 * Declares the FROM stage of the fluent query chain. A source can be a named table, optionally
 * with an alias and a schema, a raw clause, or a nested builder with an alias. Because it inherits
 * the join, where, group, having and order builders, any of those calls may follow a From.
 */
namespace RalmeLia.Data;

public interface ISqlFromBuilder
    : ISqlJoinBuilder, ISqlWhereBuilder, ISqlGroupBuilder, ISqlHavingBuilder, ISqlOrderBuilder
{
    // from dataSource
    ISqlFromBuilder From(string table);
    ISqlFromBuilder From(string table, string alias);
    ISqlFromBuilder From(string table, string alias, string schema);

    ISqlFromBuilder FromRaw(string fromClause);

    /// <summary>
    /// That {fromClause} eg: (Select * From tblUser u)
    /// </summary>
    ISqlFromBuilder FromRaw(string fromClause, string builderAlias);

    /// <summary>
    /// A nested builder becomes a derived table, so an alias is required to refer to its columns.
    /// </summary>
    ISqlFromBuilder From(ISqlBuilder sqlBuilder, string alias);

    bool HasTable { get; }

    string GetTableAlias(string tableName);

    /// <summary>
    /// Switches the same chain over to the join-condition interface.
    /// </summary>
    ISqlJoinOnAndOr AsJoin();
}
