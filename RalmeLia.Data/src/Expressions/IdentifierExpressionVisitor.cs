/*
 * Resolves a name: the text of the first child is handed to the provider's Identifier policy with
 * the options, and the provider decides what the name yields.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class IdentifierExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public IdentifierExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var identifier = context.GetChild(0).GetText();

            return this._provider.Identifier(identifier, options);
        }
    }
}
