/*
 * Unwraps a parenthesised node by returning the visit of child 1, the node between the two outer
 * children, so grouping adds no node of its own.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class ParenthesesExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public ParenthesesExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            return treeVisitor.Visit(context.GetChild(1), options);
        }
    }
}
