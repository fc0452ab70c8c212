/*
 * Translates other function calls. It first tries the base OtherFunctionExpressionVisitor. If that
 * throws NotSupportedException, NestParse treats the argument list as a query source through
 * RefactorForQueryVisitor. It then asks the provider to translate the named function with that
 * node as its single parameter, copying the source's recorded type to the result's text.
 */
using System;
using RalmeLia.Expressions;
using Antlr4.Runtime.Tree;
using DataWindow.Grammar.Antlr;
using static DataWindow.Grammar.Antlr.DataWindowParser;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class RefactorOtherFunctionExpressionVisitor : OtherFunctionExpressionVisitor<RefactorNode, DataWindowParser.Expression_other_functionContext>
    {
        public RefactorOtherFunctionExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override RefactorNode Visit(IExpressionVisitor<RefactorNode> treeVisitor, Expression_other_functionContext context, ParserOptions<RefactorNode> options)
        {
            try
            {
                return base.Visit(treeVisitor, context, options);
            }
            catch (NotSupportedException)
            {
                // Only NotSupportedException triggers the fallback; any other exception
                // propagates.
                return NestParse(treeVisitor, context, options);
            }
        }

        private RefactorNode NestParse(IExpressionVisitor<RefactorNode> treeVisitor, Expression_other_functionContext context, ParserOptions<RefactorNode> options)
        {
            string method = context.TOKEN_IDENTIFIER().GetText();
            //处理入参
            var exprCtx = context.expression_list();
            if (exprCtx is not null)
            {
                // The argument list goes through the same query visitor as FOR clauses, so its
                // element type is recorded under the source node's text.
                var visitor = new RefactorForQueryExpressionVisitor.RefactorForQueryVisitor((IDwPolicyProvider<RefactorNode>)_provider, treeVisitor);
                var sourceNode = visitor.Visit(exprCtx, options);
                var parameter = _provider.List(new[] { sourceNode });
                if (_provider.TryInvokeMethod(method, parameter, options, out var node))
                {

                    //if type is strNode,then set raw type of the refactored expressioon as it's inner type
                    if (options.StatementTypes.TryGetValue(sourceNode.Text, out var type))
                    {
                        options.StatementTypes[node.Text] = type;
                    }
                    return node;
                }
            }

            // Returns null when there is no argument list or the function cannot be translated,
            // rather than throwing as the FOR visitor does.
            return null;
        }
    }
}
