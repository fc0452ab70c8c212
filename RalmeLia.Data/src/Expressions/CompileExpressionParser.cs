/*
 * Turns an expression string into a compiled script: the base class builds a context from
 * options.Expression, the visitor taken from the service provider converts it into a LINQ
 * Expression, and the result is wrapped with the same options.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    class CompileExpressionParser : ParserBase, ICompileExpressionParser
    {
        readonly IExpressionVisitor<Expression> _visitor;

        public CompileExpressionParser(IServiceProvider provider) : base(provider)
        {
            _visitor = provider.GetService<IExpressionVisitor<Expression>>();
        }

        public ICompileScript Parse(CompileParserOptions options)
        {
            var context = GetContext(options.Expression);

            var expr = _visitor.Visit(context, options);

            return new CompileScript(expr, options);
        }
    }
}
