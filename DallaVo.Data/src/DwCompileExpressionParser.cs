/*
 * Turns the expression text in compile options into a compile script. The base class supplies a
 * parse context for the text, and the visitor taken from the service provider at construction
 * walks that context into an expression tree, which CompileScript wraps together with the options.
 */
using RalmeLia.Expressions;
using System;
using System.Linq.Expressions;
using DataWindow.Grammar.Antlr;
using Microsoft.Extensions.DependencyInjection;

namespace DallaVo.Data
{
    internal class DwCompileExpressionParser : DwParserBase, ICompileExpressionParser
    {
        private readonly IExpressionVisitor<Expression> _visitor;

        public DwCompileExpressionParser(IServiceProvider provider) : base(provider)
        {
            _visitor = provider.GetService<IExpressionVisitor<Expression>>();
        }

        /// <summary>
        /// 解析
        /// </summary>
        public ICompileScript Parse(CompileParserOptions options)
        {
            var context = GetContext(options.Expression);
            var visitor = _visitor;
            // If the visitor returns null, Expression.Empty() is used, so CompileScript never gets
            // a null body.
            var body = visitor.Visit(context, options) ?? Expression.Empty();

            return new CompileScript(body, options);
        }
    }
}
