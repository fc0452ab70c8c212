/*
 * Compiles an if(cond, a, b) node, visiting the condition first. When the provider supports short
 * circuiting, it turns the visited condition into a bool that picks the one branch to visit.
 * Otherwise both branches are visited and combined with Condition.
 */
using Antlr4.Runtime.Misc;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System;

namespace DallaVo.Data
{
    internal class IfFuncExpressionVisitor<T> : NodeExpressionVisitor<T, DataWindowParser.Expression_if_functionContext>
    {
        public IfFuncExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Expression_if_functionContext context, ParserOptions<T> options)
        {
            T cond = treeVisitor.Visit(context.dw_expression(0), options);
            // In this mode the branch that is not chosen is never visited, so nothing from it
            // reaches the result.
            if (_provider.SupportShortCircuit)
                return _provider.ShortCircuit(cond)
                    ? treeVisitor.Visit(context.dw_expression(1), options)
                    : treeVisitor.Visit(context.dw_expression(2), options);

            T ifTrue = treeVisitor.Visit(context.dw_expression(1), options);
            T ifFalse = treeVisitor.Visit(context.dw_expression(2), options);
            return _provider.Condition(cond, ifTrue, ifFalse);
        }
    }
}
