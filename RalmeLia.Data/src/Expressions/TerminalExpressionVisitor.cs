/*
 * Turns a terminal node's raw text into a constant without parsing or a type argument, so text
 * such as 42 stays text.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class TerminalExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public TerminalExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            return this._provider.Constant(context.GetText());
        }
    }
}
