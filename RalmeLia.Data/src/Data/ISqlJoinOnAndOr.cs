/*
 * Declares the ON conditions of a join. ISqlJoinOnBuilder starts the condition with On, and
 * ISqlJoinOnAndOr adds AND/OR conditions and then lets the chain continue to where, group, having
 * or order. Right-hand operands can be a value, a parameter, a column, a nested builder, a
 * condition object or raw text.
 */
namespace RalmeLia.Data;

/// <summary>
/// Covariant TBuilder, so the and/or calls can return the non-generic chain type.
/// </summary>
public interface ISqlJoinOnAndOr<out TBuilder>
{
    /// <summary>
    /// Lets callers check whether an On condition already exists before deciding between On and
    /// AndOn.
    /// </summary>
    bool HasOn { get; }

    #region Value

    /// <summary>
    /// The Value suffix keeps a string value from binding to AndOn(string, string), which treats
    /// the right side as a column.
    /// </summary>
    TBuilder AndOnValue(string left, object value);

    TBuilder AndOnValue(string left, SqlBinaryOperator sqlOperator, object value);

    #endregion Value

    #region Parameter

    TBuilder AndOn(string left, ISqlParameter parameter);

    TBuilder AndOn(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

    #endregion Parameter

    #region Column

    /// <summary>
    /// Typical join predicate with two column expressions, for example "u.Id" and "o.UserId".
    /// </summary>
    TBuilder AndOn(string left, string right);

    TBuilder AndOn(string left, SqlBinaryOperator sqlOperator, string right);

    #endregion Column

    #region Builder

    TBuilder AndOn(string left, ISqlBuilder sqlBuilder);

    TBuilder AndOn(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

    #endregion Builder

    /// <summary>
    /// Adds a prebuilt join-condition object instead of a left and right pair.
    /// </summary>
    TBuilder AndOn(ISqlJoinCondition condition);

    /// <summary>
    /// Raw condition text plus the parameters its placeholders use.
    /// </summary>
    TBuilder AndOnRaw(string clause, params ISqlParameter[] parameters);

    #region Value

    /// <summary>
    /// Or variants mirror the And set but combine with OR.
    /// </summary>
    TBuilder OrOnValue(string left, object value);

    TBuilder OrOnValue(string left, SqlBinaryOperator sqlOperator, object value);

    #endregion Value

    #region Parameter

    TBuilder OrOn(string left, ISqlParameter parameter);

    TBuilder OrOn(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

    #endregion Parameter

    #region Column

    TBuilder OrOn(string left, string right);

    TBuilder OrOn(string left, SqlBinaryOperator sqlOperator, string right);

    #endregion Column

    #region Builder

    TBuilder OrOn(string left, ISqlBuilder sqlBuilder);

    TBuilder OrOn(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

    #endregion Builder

    /// <summary>
    /// Or form of the condition-object overload.
    /// </summary>
    TBuilder OrOn(ISqlJoinCondition condition);

    /// <summary>
    /// Or form of the raw overload.
    /// </summary>
    TBuilder OrOnRaw(string clause, params ISqlParameter[] parameters);
}

/// <summary>
/// Returned by the join conditions: further and/or conditions, then the chain goes on to where,
/// group, having or order.
/// </summary>
public interface ISqlJoinOnAndOr : ISqlJoinOnAndOr<ISqlJoinOnAndOr>, ISqlWhereBuilder, ISqlGroupBuilder, ISqlHavingBuilder, ISqlOrderBuilder
{
}

/// <summary>
/// Because ISqlJoinOnBuilder also extends ISqlJoinOnAndOr, a caller may skip On entirely and go on
/// to where or later stages, leaving the join without a condition from this chain.
/// </summary>
public interface ISqlJoinOnBuilder : ISqlJoinOnAndOr, ISqlJoinOnAndOr<ISqlJoinOnAndOr>, ISqlWhereBuilder, ISqlGroupBuilder, ISqlHavingBuilder, ISqlOrderBuilder
{
    #region Value

    /// <summary>
    /// First condition of a join; it returns the and/or interface for the conditions that follow.
    /// </summary>
    ISqlJoinOnAndOr OnValue(string left, object value);

    ISqlJoinOnAndOr OnValue(string left, SqlBinaryOperator sqlOperator, object value);

    #endregion Value

    #region Column

    /// <summary>
    /// Column-to-column On, the usual key match between the joined tables.
    /// </summary>
    ISqlJoinOnAndOr On(string left, string right);

    ISqlJoinOnAndOr On(string left, SqlBinaryOperator sqlOperator, string right);

    #endregion Column
    #region Parameter

    /// <summary>
    /// Compares against a named parameter whose value is supplied at execution time.
    /// </summary>
    ISqlJoinOnAndOr On(string left, ISqlParameter parameter);

    ISqlJoinOnAndOr On(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

    #endregion Parameter
    #region Builder

    /// <summary>
    /// The right side is a nested builder, for example a subquery.
    /// </summary>
    ISqlJoinOnAndOr On(string left, ISqlBuilder sqlBuilder);

    ISqlJoinOnAndOr On(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

    #endregion Builder

    // Condition
    ISqlJoinOnAndOr On(ISqlJoinCondition condition);

    // Raw
    ISqlJoinOnAndOr OnRaw(string clause, params ISqlParameter[] parameters);
}
