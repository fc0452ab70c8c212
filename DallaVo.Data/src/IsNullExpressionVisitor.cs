/*
 * Compiles an isnull(x) node by visiting its single argument and asking the policy provider for a
 * null test on it. DwCompilePolicyProvider builds that test by boxing the value and comparing it
 * with null.
 */
using Antlr4.Runtime.Misc;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System;

namespace DallaVo.Data
{
    internal class IsNullExpressionVisitor<T> : DwNodeExpressionVisitor<T, DataWindowParser.Expression_isnull_functionContext>
    {
        public IsNullExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Expression_isnull_functionContext context, ParserOptions<T> options)
        {
            T value = treeVisitor.Visit(context.dw_expression(), options);
            return _policyProvider.IsNull(value);
        }
    }
}
