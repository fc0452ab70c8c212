/*
 * Tells the base AND/OR visitor which operator text means OR and which means AND, matching either
 * word in any letter case.
 */
using RalmeLia.Expressions;
using DataWindow.Grammar.Antlr;

namespace DallaVo.Data;

internal class DwAndorExpressionVisitor<T>(IServiceProvider services) : AndorExpressionVisitor<T, DataWindowParser.Dw_expression_andorContext>(services)
{
    /// <summary>
    /// "OR", "Or" and "or" all match, because the comparison ignores case.
    /// </summary>
    protected override bool IsOrOperator(string bop) => bop.Equals("or", StringComparison.OrdinalIgnoreCase);
    protected override bool IsAndOperator(string bop) => bop.Equals("and", StringComparison.OrdinalIgnoreCase);
}
