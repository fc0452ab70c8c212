namespace RalmeLia.Data;

/// <summary>
/// Complete select builder that adds the select list, unions, distinct, top and paging on top of
/// the clause stages.
/// </summary>
public interface ISqlQueryBuilder : ISqlFromBuilder, ISqlJoinBuilder, ISqlWhereBuilder, ISqlGroupBuilder, ISqlHavingBuilder, ISqlOrderBuilder
{
    ISqlQueryBuilder Select(string column);

    /// <summary>
    /// The alias is the name under which the column is selected.
    /// </summary>
    ISqlQueryBuilder Select(string column, string alias);

    ISqlQueryBuilder Select(string[] columns);

    ISqlQueryBuilder SelectRaw(string selectRaw, params ISqlParameter[] parameters);

    // That {selectRaw} eg : u.Id, concat(u.EmpNo,u.EmpName) UName, Age+1 ...
    ISqlQueryBuilder SelectRaw(string selectRaw, string builderAlias, params ISqlParameter[] parameters);

    /// <summary>
    /// Selects a nested builder as a subquery column.
    /// </summary>
    ISqlQueryBuilder Select(ISqlBuilder sqlBuilder);

    ISqlQueryBuilder Select(ISqlBuilder sqlBuilder, string alias);

    /// <summary>
    /// Replaces the whole select list with the raw text.
    /// </summary>
    ISqlQueryBuilder ReplaceSelect(string selectRaw);

    /// <summary>
    /// Removes a select item by its alias.
    /// </summary>
    ISqlQueryBuilder RemoveSelect(string alias);

    // Union
    ISqlQueryBuilder Union(ISqlQueryBuilder queryBuilder);

    /// <summary>
    /// The alias names this union part.
    /// </summary>
    ISqlQueryBuilder Union(ISqlQueryBuilder queryBuilder, string builderAlias);

    // Union ALL
    ISqlQueryBuilder UnionAll(ISqlQueryBuilder queryBuilder);

    /// <summary>
    /// Keeps duplicate rows, unlike Union.
    /// </summary>
    ISqlQueryBuilder UnionAll(ISqlQueryBuilder queryBuilder, string builderAlias);

    // Union with raw sql
    ISqlQueryBuilder Union(string sqlRaw);

    // Union ALL with raw sql
    ISqlQueryBuilder UnionAll(string sqlRaw);

    // Union with raw sql and alias
    ISqlQueryBuilder Union(string sqlRaw, string builderAlias);

    // Union ALL with raw sql and alias
    ISqlQueryBuilder UnionAll(string sqlRaw, string builderAlias);

    // Select Distinct
    ISqlBuilder Distinct();

    // Select Top count
    ISqlBuilder Top(int count);

    // Select by page
    ISqlBuilder Page(int page, int count);
}
