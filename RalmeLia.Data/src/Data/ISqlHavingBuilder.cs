/*
 * Declares the entry point of the HAVING stage. Each Having call returns ISqlHavingAndOr, so after
 * the first condition the chain can only add AND/OR having conditions or move on to ordering. The
 * right-hand operand kinds match those of the and/or interface.
 */
namespace RalmeLia.Data;

public interface ISqlHavingBuilder : ISqlOrderBuilder, ISqlBuilder, ICloneable<ISqlBuilder>
{
    // Having Parameter
    ISqlHavingAndOr HavingValue(string left, object value);

    /// <summary>
    /// HavingValue keeps the separate name so a string value is not taken by the string-column
    /// overload.
    /// </summary>
    ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value);

    /// <summary>
    /// Compares against a named ISqlParameter, so the value is supplied at execution time.
    /// </summary>
    ISqlHavingAndOr Having(string left, ISqlParameter parameter);

    ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

    // Having Column
    ISqlHavingAndOr Having(string left, string right);

    ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right);

    // Having Builder
    ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder);

    ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

    // Having Condition
    ISqlHavingAndOr Having(ISqlHavingCondition condition);

    /// <summary>
    /// Names the condition with havingName, just as the raw form does.
    /// </summary>
    ISqlHavingAndOr Having(ISqlHavingCondition condition, string havingName);

    // Having Raw
    ISqlHavingAndOr HavingRaw(string havingClause, params ISqlParameter[] parameters);

    /// <summary>
    /// Raw clause carrying its own parameters and a name.
    /// </summary>
    ISqlHavingAndOr HavingRaw(string havingClause, string havingName, params ISqlParameter[] parameters);

    #region Order By
    /// <summary>
    /// Skips having and goes straight to the order-by then-builder.
    /// </summary>
    ISqlOrderThenBuilder AsOrderBy();

    #endregion Order By
}
