/*
 * Evaluates an expression string. The constructor resolves the EvaluateResult tree visitor from
 * the services, and Parse turns options.Expression into a parse tree through the base GetContext
 * and visits it.
 */
using Antlr4.Runtime.Tree;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class EvaluateExpressionParser : ParserBase, IEvaluateExpressionParser
    {
        private readonly IExpressionVisitor<EvaluateResult> _visitor;

        public EvaluateExpressionParser(IServiceProvider provider) : base(provider)
        {
            this._visitor = provider.GetService<IExpressionVisitor<EvaluateResult>>()!;
        }

        public object? Parse(EvaluateParserOptions options)
        {
            var context = this.GetContext(options.Expression);
            var result = this._visitor.Visit(context, options);

            // The raw value is unwrapped, so a null visit result and a null value both give null.
            return result?.Value;
        }
    }
}
