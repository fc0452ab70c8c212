/*
 * Passes an atom node through: it visits the first child with the same options and returns that
 * result unchanged, adding no node of its own.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class AtomExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public AtomExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var child = context.GetChild(0);

            return treeVisitor.Visit(child, options);
        }
    }
}
