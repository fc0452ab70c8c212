/*
 * Handles a "new" node by building nested options from the provider's NestParser and running a
 * NewExpressionVisitor that wraps the current tree visitor over the same context. It then hands
 * the resulting statement to NestParser.Invoke together with both the outer and the nested
 * options.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class CompileNewExpressionVisitor<TContext> : NewExpressionVisitor<Expression, TContext>
            where TContext : IParseTree
    {
        public CompileNewExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override Expression? Visit(IExpressionVisitor<Expression> treeVisitor, TContext context, ParserOptions<Expression> options)
        {
            var nestOptions = this._provider.NestParser.CreateOptions(options);
            var newVisitor = new NewExpressionVisitor<TContext>(this._provider, treeVisitor);
            var newStatement = newVisitor.Visit(context, nestOptions);

            return this._provider.NestParser.Invoke(options, newStatement!, nestOptions);
        }
    }
}
