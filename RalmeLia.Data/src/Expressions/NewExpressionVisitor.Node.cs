/*
 * Adds no behaviour of its own: it inherits the base Visit, which returns default for any node.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class NewExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
        where TContext : IParseTree
    {
        public NewExpressionVisitor(IServiceProvider services) : base(services)
        {
        }
    }
}
