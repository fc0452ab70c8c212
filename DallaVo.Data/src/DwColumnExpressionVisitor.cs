/*
 * Turns a column reference into the policy provider's Column result, keyed by the column token's
 * text.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class DwColumnExpressionVisitor<T>(IServiceProvider services) : DwNodeExpressionVisitor<T, DataWindowParser.Dw_columnContext>(services)
{
    public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Dw_columnContext context, ParserOptions<T> options)
    {
        // The token text is passed on unchanged, with no trimming or case change.
        var idStr = context.TOKEN_COLUMN().GetText();
        return _policyProvider.Column(idStr, options);
    }
}
