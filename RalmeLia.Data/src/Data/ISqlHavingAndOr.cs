/*
 * Declares the AND/OR chaining calls for HAVING conditions. The right side of a comparison can be
 * a literal value, an ISqlParameter, a column expression, a nested builder, a condition object, or
 * raw text. The generic form returns TBuilder, and the non-generic ISqlHavingAndOr closes it over
 * itself while adding order-by, so only further having conditions or ordering can follow.
 */
namespace RalmeLia.Data;

/// <summary>
/// TBuilder is covariant (out), so this interface can be used where a less derived builder type is
/// expected.
/// </summary>
public interface ISqlHavingAndOr<out TBuilder>
{
    #region Value

    /// <summary>
    /// Named with a Value suffix because a string argument would otherwise bind to
    /// AndHaving(string, string) and be read as a column; for example, AndHavingValue("cnt", "5")
    /// compares to the value "5".
    /// </summary>
    TBuilder AndHavingValue(string left, object value);

    /// <summary>
    /// Overloads without a SqlBinaryOperator leave the operator choice to the implementation.
    /// </summary>
    TBuilder AndHavingValue(string left, SqlBinaryOperator sqlOperator, object value);

    #endregion Value

    #region Parameter

    TBuilder AndHaving(string left, ISqlParameter parameter);

    TBuilder AndHaving(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

    #endregion Parameter

    #region Column

    /// <summary>
    /// Both sides are expressions here, so the right string is SQL text such as a column, not a
    /// value.
    /// </summary>
    TBuilder AndHaving(string left, string right);

    TBuilder AndHaving(string left, SqlBinaryOperator sqlOperator, string right);

    #endregion Column

    #region Builder

    /// <summary>
    /// Nested builder used as the right-hand operand, for example a subquery.
    /// </summary>
    TBuilder AndHaving(string left, ISqlBuilder sqlBuilder);

    TBuilder AndHaving(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

    #endregion Builder

    // Condition
    TBuilder AndHaving(ISqlHavingCondition condition);

    TBuilder AndHaving(ISqlHavingCondition condition, string alias);

    // Raw
    TBuilder AndHavingRaw(string clause, params ISqlParameter[] parameters);

    /// <summary>
    /// Raw clause with an alias and parameters for the placeholders inside the clause.
    /// </summary>
    TBuilder AndHavingRaw(string clause, string alias, params ISqlParameter[] parameters);

    #region Value

    /// <summary>
    /// The Or calls mirror the And calls one for one, but join with OR.
    /// </summary>
    TBuilder OrHavingValue(string left, object value);

    TBuilder OrHavingValue(string left, SqlBinaryOperator sqlOperator, object value);

    #endregion Value

    #region Parameter

    TBuilder OrHaving(string left, ISqlParameter parameter);

    TBuilder OrHaving(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

    #endregion Parameter
    #region Column

    TBuilder OrHaving(string left, string right);

    TBuilder OrHaving(string left, SqlBinaryOperator sqlOperator, string right);

    #endregion Column
    #region Builder

    TBuilder OrHaving(string left, ISqlBuilder sqlBuilder);

    TBuilder OrHaving(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

    #endregion Builder

    // Condition
    TBuilder OrHaving(ISqlHavingCondition condition);

    TBuilder OrHaving(ISqlHavingCondition condition, string alias);

    // Raw
    TBuilder OrHavingRaw(string clause, params ISqlParameter[] parameters);

    TBuilder OrHavingRaw(string clause, string alias, params ISqlParameter[] parameters);
}

/// <summary>
/// Returned by the having calls: further and/or conditions, then the chain goes on to order.
/// </summary>
public interface ISqlHavingAndOr : ISqlHavingAndOr<ISqlHavingAndOr>, ISqlOrderBuilder
{
}
