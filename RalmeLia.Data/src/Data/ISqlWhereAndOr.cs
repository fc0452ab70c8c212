/*
 * Declares the AND/OR calls for WHERE conditions. It covers the same operand kinds as having, plus
 * IS NULL, IS NOT NULL, EXISTS and NOT EXISTS tests. The non-generic ISqlWhereAndOr returns itself
 * from every call and also extends the group builder, so where conditions chain freely before
 * group, having or order.
 */
namespace RalmeLia.Data;

/// <summary>
/// Covariant TBuilder, so the non-generic interface can close it over itself.
/// </summary>
public interface ISqlWhereAndOr<out TBuilder>
{
    #region Value

    /// <summary>
    /// The separate Value name matters because AndWhere("name", "x") binds to the string, string
    /// overload and treats "x" as a column, while AndWhereValue("name", "x") treats it as a value.
    /// </summary>
    TBuilder AndWhereValue(string left, object value);

    TBuilder AndWhereValue(string left, SqlBinaryOperator sqlOperator, object value);

    #endregion Value

    #region Parameter

    TBuilder AndWhere(string left, ISqlParameter parameter);

    TBuilder AndWhere(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

    #endregion Parameter

    #region Column

    /// <summary>
    /// Both arguments are SQL expressions, for example "u.DeptId" and "d.Id".
    /// </summary>
    TBuilder AndWhere(string left, string right);

    TBuilder AndWhere(string left, SqlBinaryOperator sqlOperator, string right);

    #endregion Column

    #region Builder

    /// <summary>
    /// Nested builder as the right operand, such as an IN or comparison subquery.
    /// </summary>
    TBuilder AndWhere(string left, ISqlBuilder sqlBuilder);

    TBuilder AndWhere(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

    #endregion Builder

    /// <summary>
    /// Adds a prebuilt where-condition object.
    /// </summary>
    TBuilder AndWhere(ISqlWhereCondition condition);

    /// <summary>
    /// Raw text with its own parameters, for predicates the typed calls cannot express.
    /// </summary>
    TBuilder AndWhereRaw(string clause, params ISqlParameter[] parameters);

    #region Is Null

    /// <summary>
    /// Tests for null with a single operand, so no value or operator is needed.
    /// </summary>
    TBuilder AndWhereIsNull(string left);

    TBuilder AndWhereIsNotNull(string left);

    #endregion

    #region Exists
    /// <summary>
    /// EXISTS takes only the nested builder and no left expression.
    /// </summary>
    TBuilder AndWhereExists(ISqlBuilder sqlBuilder);

    TBuilder AndWhereNotExists(ISqlBuilder sqlBuilder);

    #endregion

    #region Value

    /// <summary>
    /// The Or set mirrors each And call but joins with OR.
    /// </summary>
    TBuilder OrWhereValue(string left, object value);

    TBuilder OrWhereValue(string left, SqlBinaryOperator sqlOperator, object value);

    #endregion Value

    #region Parameter

    TBuilder OrWhere(string left, ISqlParameter parameter);

    TBuilder OrWhere(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

    #endregion Parameter

    #region Column

    TBuilder OrWhere(string left, string right);

    TBuilder OrWhere(string left, SqlBinaryOperator sqlOperator, string right);

    #endregion Column

    #region Builder

    TBuilder OrWhere(string left, ISqlBuilder sqlBuilder);

    TBuilder OrWhere(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

    #endregion Builder

    TBuilder OrWhere(ISqlWhereCondition condition);

    TBuilder OrWhereRaw(string clause, params ISqlParameter[] parameters);

    #region Is Null

    /// <summary>
    /// Or form of the null test.
    /// </summary>
    TBuilder OrWhereIsNull(string left);

    TBuilder OrWhereIsNotNull(string left);

    #endregion

    #region Exists
    /// <summary>
    /// Or form of EXISTS over a nested builder.
    /// </summary>
    TBuilder OrWhereExists(ISqlBuilder sqlBuilder);

    TBuilder OrWhereNotExists(ISqlBuilder sqlBuilder);

    #endregion
}

/// <summary>
/// Returned by the where calls: further and/or conditions, then the chain goes on to group, having
/// or order.
/// </summary>
public interface ISqlWhereAndOr : ISqlWhereAndOr<ISqlWhereAndOr>, ISqlGroupBuilder
{
}
