/*
 * Declares the JOIN stage. Each join kind (plain, inner, left, right, full) can take a table, a
 * table with an alias, a table with an alias and a schema, a raw clause, or a nested builder with
 * an alias. Every join returns ISqlJoinOnBuilder, so an On condition comes next before where,
 * group, having or order.
 */
namespace RalmeLia.Data;

public interface ISqlJoinBuilder : ISqlWhereBuilder, ISqlGroupBuilder, ISqlHavingBuilder, ISqlOrderBuilder, ICloneable<ISqlBuilder>
{
    // Join
    ISqlJoinOnBuilder Join(string table);

    /// <summary>
    /// Alias used to qualify this table's columns in later conditions.
    /// </summary>
    ISqlJoinOnBuilder Join(string table, string alias);

    /// <summary>
    /// Schema-qualified variant; the alias comes before the schema in the argument order.
    /// </summary>
    ISqlJoinOnBuilder Join(string table, string alias, string schema);

    /// <summary>
    /// Raw join text as written, such as an Inner Join with its On.
    /// </summary>
    ISqlJoinOnBuilder JoinRaw(string joinClause);

    /// <summary>
    /// That {joinClauseRaw} eg : Inner Join tblOrder o On ...
    /// </summary>
    ISqlJoinOnBuilder JoinRaw(string joinClause, string builderAlias);

    /// <summary>
    /// A nested builder joined as a derived table needs an alias.
    /// </summary>
    ISqlJoinOnBuilder Join(ISqlBuilder sqlBuilder, string alias);

    // InnerJoin
    ISqlJoinOnBuilder InnerJoin(string table);

    /// <summary>
    /// The same five source shapes repeat for each join kind; only the join type differs.
    /// </summary>
    ISqlJoinOnBuilder InnerJoin(string table, string alias);

    ISqlJoinOnBuilder InnerJoin(string table, string alias, string schema);

    ISqlJoinOnBuilder InnerJoinRaw(string joinClause);

    ISqlJoinOnBuilder InnerJoinRaw(string joinClause, string builderAlias);

    /// <summary>
    /// Inner join on a nested builder; the alias names the derived table.
    /// </summary>
    ISqlJoinOnBuilder InnerJoin(ISqlBuilder sqlBuilder, string alias);

    // LeftJoin
    ISqlJoinOnBuilder LeftJoin(string table);

    /// <summary>
    /// Left join, with the same overload set as the inner join.
    /// </summary>
    ISqlJoinOnBuilder LeftJoin(string table, string alias);

    ISqlJoinOnBuilder LeftJoin(string table, string alias, string schema);

    ISqlJoinOnBuilder LeftJoinRaw(string joinClause);

    ISqlJoinOnBuilder LeftJoinRaw(string joinClause, string builderAlias);

    ISqlJoinOnBuilder LeftJoin(ISqlBuilder sqlBuilder, string alias);

    // RightJoin
    ISqlJoinOnBuilder RightJoin(string table);

    /// <summary>
    /// Right join, with the same overload set.
    /// </summary>
    ISqlJoinOnBuilder RightJoin(string table, string alias);

    ISqlJoinOnBuilder RightJoin(string table, string alias, string schema);

    ISqlJoinOnBuilder RightJoinRaw(string joinClause);

    ISqlJoinOnBuilder RightJoinRaw(string joinClause, string builderAlias);

    ISqlJoinOnBuilder RightJoin(ISqlBuilder sqlBuilder, string alias);

    // FullJoin
    ISqlJoinOnBuilder FullJoin(string table);

    /// <summary>
    /// Full join, with the same overload set.
    /// </summary>
    ISqlJoinOnBuilder FullJoin(string table, string alias);

    ISqlJoinOnBuilder FullJoin(string table, string alias, string schema);

    ISqlJoinOnBuilder FullJoinRaw(string joinClause);

    ISqlJoinOnBuilder FullJoinRaw(string joinClause, string builderAlias);

    ISqlJoinOnBuilder FullJoin(ISqlBuilder sqlBuilder, string alias);

    /// <summary>
    /// Reports whether any join has been added.
    /// </summary>
    bool HasJoin { get; }

    /// <summary>
    /// Reports whether an On condition has been added.
    /// </summary>
    bool HasOn { get; }

    /// <summary>
    /// Nullable because the table may not be joined at all, which gives null.
    /// </summary>
    SqlJoinType? GetJoinType(string tableName);

    /// <summary>
    /// Jumps straight to where and/or conditions on the same chain.
    /// </summary>
    ISqlWhereAndOr AsWhere();
}
