/*
 * Compiles an IN node by visiting the tested expression and the value list, then passing both to
 * the policy provider's In along with the NOT flag.
 */
using Antlr4.Runtime.Misc;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System;

namespace DallaVo.Data
{
    internal class InExpressionVisitor<T> : DwNodeExpressionVisitor<T, DataWindowParser.Dw_expression_inContext>
    {
        public InExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Dw_expression_inContext context, ParserOptions<T> options)
        {
            T factor = treeVisitor.Visit(context.dw_expression(), options);
            // The list is visited as a whole; DwCompilePolicyProvider.In casts the result to
            // BlockExpression.
            T values = treeVisitor.Visit(context.expression_list(), options);
            // NOT IN is recognised only by the presence of the NOT token.
            bool isNot = context.TOKEN_KEY_NOT() != null;
            return _policyProvider.In(factor, values, isNot, options);
        }
    }
}
