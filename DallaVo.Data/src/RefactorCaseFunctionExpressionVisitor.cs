/*
 * Translates a DataWindow CASE expression into a refactored node. Visit first visits the tested
 * expression, then each WHEN clause in source order. Every value listed in a clause goes through
 * VisitValue, and those values are paired with the clause's result expression. An optional ELSE is
 * visited last, and all parts are handed to the policy provider's Case builder. VisitValue accepts
 * three value forms: a plain expression, an IS comparison and a TO range.
 */
using System;
using System.Collections.Generic;
using Antlr4.Runtime.Tree;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    internal class RefactorCaseFunctionExpressionVisitor : DwNodeExpressionVisitor<RefactorNode, DataWindowParser.Expression_case_functionContext>
    {
        /// <summary>
        /// The policy provider cast to its refactor type, so the Case, Constant and comparison
        /// builders can be called.
        /// </summary>
        private readonly RefactorPolicyProvider _provider;

        public RefactorCaseFunctionExpressionVisitor(IServiceProvider services) : base(services)
        {
            // The explicit cast throws InvalidCastException if the inherited provider is a
            // different policy provider type.
            _provider = (RefactorPolicyProvider)_policyProvider;
        }

        public override RefactorNode Visit(IExpressionVisitor<RefactorNode> treeVisitor, DataWindowParser.Expression_case_functionContext context, ParserOptions<RefactorNode> options)
        {
            var condition = treeVisitor.Visit(context.factor, options);
            // Each entry pairs the list of one clause's WHEN values with that clause's result
            // node, in clause order.
            var whenThens = new List<(RefactorNode When, RefactorNode Then)>();

            foreach (var when in context.expression_case_when())
            {
                var whenNodes = new List<RefactorNode>();

                foreach (var item in when.expression_case_when_value())
                {
                    whenNodes.Add(VisitValue(treeVisitor, item, options));
                }

                var whenNode = treeVisitor.Visit(when.dw_expression(), options);
                // Several values in one clause, as in "WHEN 1, 2 THEN x", become one list node
                // whose Text renders as "1, 2".
                whenThens.Add((RefactorNode.List(whenNodes.ToArray()), whenNode));
            }

            // ELSE is optional; when it is absent, null goes to Case unchanged.
            var elseNode = context.coda is null ? null : treeVisitor.Visit(context.coda, options);

            return _provider.Case(condition, whenThens, elseNode, options);
        }

        private RefactorNode VisitValue(IExpressionVisitor<RefactorNode> treeVisitor, DataWindowParser.Expression_case_when_valueContext context, ParserOptions<RefactorNode> options)
        {
            RefactorNode value = null;

            if (context is DataWindowParser.When_valueContext valueContext)
            {
                var text = valueContext.dw_expression();
                value = treeVisitor.Visit(text, options);
            }
            else if (context is DataWindowParser.When_isContext isContext)
            {
                // The IS keyword's own text becomes a constant that is the left operand of the
                // comparison. So "IS > 5" yields a GreaterThan node between that constant and the
                // node for 5.
                var op = _provider.Constant(isContext.TOKEN_KEY_IS().GetText());
                var right = treeVisitor.Visit(isContext.dw_expression(), options);

                switch (isContext.op.Type)
                {
                    // "IS = x" is not wrapped in a comparison; the value is just x, the same as a
                    // plain WHEN value.
                    case DataWindowParser.TOKEN_OP_EQUAL: value = right; break;
                    case DataWindowParser.TOKEN_OP_NEQ: value = _provider.NotEqual(op, right, options); break;
                    case DataWindowParser.TOKEN_OP_GT: value = _provider.GreaterThan(op, right, options); break;
                    case DataWindowParser.TOKEN_OP_LT: value = _provider.LessThan(op, right, options); break;
                    case DataWindowParser.TOKEN_OP_GE: value = _provider.GreaterThanOrEqual(op, right, options); break;
                    case DataWindowParser.TOKEN_OP_LE: value = _provider.LessThanOrEqual(op, right, options); break;
                    default:
                        // Any other operator token stops translation instead of guessing a
                        // comparison.
                        throw new NotSupportedException($"is operator type: {isContext.op.Type}");
                }
            }
            else if (context is DataWindowParser.When_toContext toContext)
            {
                var left = treeVisitor.Visit(toContext.dw_expression(0), options);
                var right = treeVisitor.Visit(toContext.dw_expression(1), options);
                // "a TO b" visits the lower bound, then the upper bound, and joins them through
                // To.
                value = _provider.To(left, right, options);
            }
            else
            {
                // A null context also lands here, and the message then shows no type name.
                throw new NotSupportedException($"when value type: {context?.GetType()}");
            }

            return value;
        }
    }
}
