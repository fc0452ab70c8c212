/*
 * Unwraps a parenthesized expression by visiting its inner expression. The parentheses add no node
 * of their own.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class DwParenthesesExpressionVisitor<T>(IServiceProvider services) : NodeExpressionVisitor<T, DataWindowParser.Dw_expression_parenthesesContext>(services)
{
    public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Dw_expression_parenthesesContext context, ParserOptions<T> options)
    {
        // The grouping is already fixed by the parse tree's shape, so returning the inner result
        // is enough.
        return treeVisitor.Visit(context.dw_expression(), options);
    }
}
