/*
 * Declares the GROUP BY stage; it returns itself so several GroupBy calls can chain, and it
 * inherits having and order.
 */
namespace RalmeLia.Data;

public interface ISqlGroupBuilder
    : ISqlHavingBuilder, ISqlOrderBuilder, ISqlBuilder, ICloneable<ISqlBuilder>
{
    ISqlGroupBuilder GroupBy(params string[] groupExpressions);

    ISqlGroupBuilder GroupBy(string groupClause);

    /// <summary>
    /// Moves the chain onto the having and/or interface.
    /// </summary>
    ISqlHavingAndOr AsHaving();
}
