/*
 * Handles a not node. Child 1 is the operand, after the operator token at child 0. It is visited
 * and passed to the provider's Not without options.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class NotExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public NotExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var child = context.GetChild(1);
            var result = treeVisitor.Visit(child, options);

            return this._provider.Not(result);
        }
    }
}
