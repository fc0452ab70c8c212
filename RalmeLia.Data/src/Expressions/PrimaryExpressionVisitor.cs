/*
 * Forwards to a single child. With one child it visits child 0, and with two or more it visits
 * child 1, for example the middle one of three. With no children it returns default.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class PrimaryExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public PrimaryExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var index = 0;

            if (context.ChildCount > 0)
            {
                if (context.ChildCount > 1)
                {
                    index = 1;
                }
                var child = context.GetChild(index);

                return treeVisitor.Visit(child, options);
            }


            return default;
        }
    }
}
