/*
 * Passes a common expression through to one of its children. With no children it returns
 * default(T). With one child it visits that child. With two or more it visits the child at index
 * 1, and the other children are not visited.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class CommonExpressionVisitor<T>(IServiceProvider services) : NodeExpressionVisitor<T, DataWindowParser.Expression_commonContext>(services)
{
    public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Expression_commonContext context, ParserOptions<T> options)
    {
        var childIdx = 0;
        if (context.ChildCount > 0)
        {
            if (context.ChildCount > 1) childIdx = 1;
            var node = context.GetChild(childIdx);
            return treeVisitor.Visit(node, options);
        }
        return default(T);
    }
}
