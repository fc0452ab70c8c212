/*
 * Evaluates NOT by visiting the single operand and negating the result through the shared
 * provider.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class DwNotExpressionVisitor<T>(IServiceProvider services) : NodeExpressionVisitor<T, DataWindowParser.Dw_expression_notContext>(services)
{
    public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Dw_expression_notContext context, ParserOptions<T> options)
    {
        var dwExpr = context.dw_expression();
        var factor = treeVisitor.Visit(dwExpr, options);
        // Derives from the shared base rather than the DataWindow one, so it uses the base
        // _provider's Not.
        return _provider.Not(factor);
    }
}
