/*
 * Handles a conditional node: children 0, 2 and 4 are the condition, the true branch and the false
 * branch.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class TernaryExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public TernaryExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            // All three parts are visited before Condition is called, so both branches are
            // evaluated whichever way the condition goes.
            var condition = treeVisitor.Visit(context.GetChild(0), options);
            var left = treeVisitor.Visit(context.GetChild(2), options);
            var right = treeVisitor.Visit(context.GetChild(4), options);

            return this._provider.Condition(condition!, left!, right!);
        }
    }
}
