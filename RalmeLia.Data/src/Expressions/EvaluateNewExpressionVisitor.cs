/*
 * Evaluates a nested new-expression by first building it as an expression tree. It resolves the
 * expression-tree policy and visitor from services and derives child options through the nest
 * parser. It then visits the context with a NewExpressionVisitor built from both and passes the
 * resulting tree back through the nest parser's Invoke.
 */
using System;
using System.Linq.Expressions;
using Antlr4.Runtime.Tree;
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Data;

namespace RalmeLia.Expressions
{
    internal class EvaluateNewExpressionVisitor<TContext>
        : NewExpressionVisitor<EvaluateResult, TContext>
        where TContext : IParseTree
    {
        public EvaluateNewExpressionVisitor(IServiceProvider services)
            : base(services)
        {

        }

        public override EvaluateResult Visit(IExpressionVisitor<EvaluateResult> treeVisitor, TContext context, ParserOptions<EvaluateResult> options)
        {
            var policy = _services.GetService<IPolicyProvider<Expression>>()!;
            var precompile = _services.GetService<IExpressionVisitor<Expression>>()!;
            // Both services must be registered; a missing one throws before any parsing starts.
            if (precompile == null || policy == null)
            {
                throw new NotImplementedException("You must inject precompiled code on a new expression before parsing it.");
            }
            var nestOptions = _provider.NestParser.CreateOptions(options);
            var newOptions = new NewExpressionVisitor<TContext>(policy, precompile);
            var expression = newOptions.Visit(context, nestOptions);
            return _provider.NestParser.Invoke(options, expression, nestOptions);
        }
    }
}
