/*
 * Translates a function call whose argument carries a FOR query clause. The outer visitor hands
 * the query part to the nested RefactorForQueryVisitor. That visitor builds a ForQuery node from a
 * data source plus an optional range and an optional DISTINCT part. It records the source's
 * element type in options.StatementTypes, keyed by the node's text. The outer visitor then passes
 * the query node as the single argument to the named function through the policy provider. It
 * copies the recorded type to the key of the resulting call's text, so later lookups by text find
 * the inner type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime.Tree;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    internal class RefactorForQueryExpressionVisitor : DwNodeExpressionVisitor<RefactorNode, DataWindowParser.Expression_for_functionContext>
    {
        public RefactorForQueryExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override RefactorNode Visit(IExpressionVisitor<RefactorNode> treeVisitor, DataWindowParser.Expression_for_functionContext context, ParserOptions<RefactorNode> options)
        {
            var forQueryContext = context.expression_for_query();

            // A new nested visitor is created for each call. It shares the policy provider and the
            // tree visitor that handles ordinary sub-expressions.
            var visitor = new RefactorForQueryVisitor(_policyProvider, treeVisitor);
            var node = visitor.Visit(forQueryContext, options);

            // The translated function gets the query node as its only parameter.
            var parameter = _policyProvider.List(new[] { node });
            //获取方法名称
            string methodName = context.TOKEN_IDENTIFIER().GetText();

            //调用函数转换逻辑
            if (_policyProvider.TryInvokeMethod(methodName, parameter, options, out var refactoredMethodNode))
            {
                //if type is strNode,then set the raw type of the refactored expressioon as it's inner type
                if (options.StatementTypes.TryGetValue(node.Text, out var type))
                {
                    // Types are keyed by rendered text, so two nodes that render to the same text
                    // share one entry, and the later write wins.
                    options.StatementTypes[refactoredMethodNode.Text] = type;
                }
                return refactoredMethodNode;
            }

            // An unknown or untranslatable function name ends in an exception here; the call is
            // never returned as null.
            throw new MethodNotSupportedException(methodName);
        }

        /// <summary>
        /// Builds the node for the query part itself. RefactorOtherFunctionExpressionVisitor also
        /// uses it, on plain argument lists.
        /// </summary>
        internal class RefactorForQueryVisitor
        {
            private readonly RefactorPolicyProvider _provider;
            private readonly IExpressionVisitor<RefactorNode> _visitor;

            public RefactorForQueryVisitor(IDwPolicyProvider<RefactorNode> provider, IExpressionVisitor<RefactorNode> visitor)
            {
                _visitor = visitor;
                // The 'as' cast leaves _provider null when the given provider is not a
                // RefactorPolicyProvider.
                _provider = provider as RefactorPolicyProvider;
            }

            public RefactorNode Visit(IParseTree tree, ParserOptions<RefactorNode> options)
            {
                // The method writes StatementTypes through subOptions at the end, so callers must
                // pass RefactorParserOptions.
                var subOptions = options as RefactorParserOptions;
                RefactorNode exprNode = null;
                RefactorNode rangeNode = null;
                RefactorNode distinctNode = null;
                var parameters = new List<RefactorNode>();

                if (tree is DataWindowParser.Expression_for_queryContext ctx)
                {
                    //是否嵌套表达式
                    var nestCtx = ctx.expression_for_query();
                    if (nestCtx is not null)
                    {
                        // A nested query recurses down to the innermost one, and that result is
                        // returned as it stands.
                        return Visit(nestCtx, options);
                    }
                    
                    //字段or表名or表达式(数据源)
                    //(query表名，函数名等按字段处理）
                    if ((ctx.TOKEN_IDENTIFIER() is not null))
                    {
                        exprNode = _provider.Identifier(ctx.TOKEN_IDENTIFIER().GetText(), options);
                        parameters.Add(exprNode);
                    }
                    else if (ctx.TOKEN_COLUMN() is not null)
                    {
                        exprNode = _provider.Column(ctx.TOKEN_COLUMN().GetText(), options);
                        parameters.Add(exprNode);
                    }
                    else if (ctx.dw_expression() is not null)
                    {
                        exprNode = _visitor.Visit(ctx.dw_expression(), options);
                        parameters.Add(exprNode);
                    }

                    if (exprNode is null)
                    {
                        // With no recognisable source, null is returned and no type is recorded.
                        return null;
                    }

                    //匹配group
                    if (TryVisitGroupRange(ctx, subOptions, out rangeNode))
                    {
                        parameters.Add(rangeNode);
                    }
                    //匹配distinct
                    if (TryVisitDistinct(ctx, subOptions, exprNode, out distinctNode))
                    {
                        parameters.Add(distinctNode);
                    }
                }
                else
                {
                    // Any other tree, such as an argument list, is visited as an ordinary
                    // expression with no range and no DISTINCT part.
                    exprNode = _visitor.Visit(tree, subOptions);

                    if (exprNode is null)
                    {
                        return null;
                    }
                    parameters.Add(exprNode);
                }

                // rangeNode and distinctNode are still null when their clauses are absent.
                var node = _provider.ForQuery(exprNode, rangeNode, distinctNode);
                var type = exprNode.Type;
                //if type is Node type ,then set raw type of the refactored expressioon as it's inner type
                if(exprNode is RefactorListNode listNode)
                {
                    // For a list source, the first element's type stands for the whole list. An
                    // empty list keeps the list node's own type.
                    var innerNode = listNode.Values.FirstOrDefault();
                    if (innerNode is not null)
                    {
                        type = innerNode.Type;
                    }
                }
                subOptions.StatementTypes[node.Text] = type;
                return node;
            }

            /// <summary>
            /// Returns true for "GROUP n" or "ALL". Returns false when there is no range clause or
            /// it has neither keyword, leaving rangeExpr null.
            /// </summary>
            private bool TryVisitGroupRange(DataWindowParser.Expression_for_queryContext context, ParserOptions<RefactorNode> subOptions, out RefactorNode rangeExpr)
            {
                rangeExpr = null;

                var rangeCtx = context.expression_for_range();

                if (rangeCtx is null)
                {
                    return false;
                }

                if (rangeCtx.TOKEN_KEY_GROUP() is not null)
                {
                    // int.Parse throws OverflowException when the level literal exceeds the int
                    // range.
                    var level = int.Parse(rangeCtx.TOKEN_CONST_INTEGER().GetText());
                    rangeExpr = _provider.GroupBy(level, subOptions);

                    return true;
                }

                if (rangeCtx.TOKEN_KEY_ALL() is not null)
                {
                    rangeExpr = _provider.ForAll();

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Whenever a DISTINCT clause exists, this returns true. Its listed expressions,
            /// possibly none, are packed into a list, and Distinct combines that list with the
            /// source node.
            /// </summary>
            private bool TryVisitDistinct(DataWindowParser.Expression_for_queryContext context, ParserOptions<RefactorNode> subOptions, RefactorNode column, out RefactorNode distinctExpr)
            {
                distinctExpr = null;

                var distinctCtx = context.expression_for_distinct();

                if (distinctCtx is null)
                {
                    return false;
                }

                var dedupexprs = new List<RefactorNode>();

                if(distinctCtx.dw_expression() is not null)
                {
                    foreach (var ctx in distinctCtx.dw_expression())
                    {
                        dedupexprs.Add(_visitor.Visit(ctx, subOptions));
                    }
                }
                
                distinctExpr = _provider.Distinct(column, RefactorNode.List(dedupexprs.ToArray()));

                return true;
            }
        }
    }
}
