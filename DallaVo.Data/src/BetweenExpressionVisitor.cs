/*
 * Evaluates a DataWindow BETWEEN expression by visiting the tested value, the lower bound and the
 * upper bound in that order and passing them to the policy provider's Between.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class BetweenExpressionVisitor<T>(IServiceProvider services) : DwNodeExpressionVisitor<T, DataWindowParser.Dw_expressoin_betweenContext>(services)
{
    public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Dw_expressoin_betweenContext context, ParserOptions<T> options)
    {
        var factor = treeVisitor.Visit(context.dw_expression(0), options);
        var lower = treeVisitor.Visit(context.dw_expression(1), options);
        var upper = treeVisitor.Visit(context.dw_expression(2), options);
        // The optional NOT keyword does not change which operands are visited; it only becomes the
        // negation flag passed to Between.
        var isNot = context.TOKEN_KEY_NOT() != null;
        return _policyProvider.Between(factor, lower, upper, isNot, options);
    }
}
