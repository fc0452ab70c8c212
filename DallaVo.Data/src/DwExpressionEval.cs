/*
 * Compiles and evaluates DataWindow expressions for one IDwMeta, using compile and evaluate
 * parsers resolved once from the given service provider. Parse wraps the expression in
 * DwCompileParserOptions, and Compile parses and then calls Compile on the resulting script.
 * Evaluate wraps the optional row in DwEvaluateParserData and passes the options to the evaluate
 * parser. GetService returns null for an unregistered service, which is why each entry point
 * checks the parser field and throws NotSupportedException.
 */
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Commons;
using RalmeLia.Data;
using RalmeLia.Expressions;
using System;

namespace DallaVo.Data
{
    class DwExpressionEval : IDwExpressionEval, ICompilable
    {
        private readonly IDwMeta _dwMeta;

        private readonly IEvaluateExpressionParser _evaluater;
        private readonly ICompileExpressionParser _compiler;

        public DwExpressionEval(IDwMeta dwMeta, IServiceProvider provider)
        {
            _dwMeta = dwMeta;
            _compiler = provider.GetService<ICompileExpressionParser>();
            _evaluater = provider.GetService<IEvaluateExpressionParser>();
        }

        /// <summary>
        /// The string overload passes no custom data and lets compiler exceptions propagate
        /// unwrapped.
        /// </summary>
        public ICompileScript Parse(string expression)
        {
            if (_compiler is null)
                throw new NotSupportedException("Pre compiled!");
            var op = new DwCompileParserOptions(expression, _dwMeta, null);
            return _compiler.Parse(op);
        }
        public ICompileScript Parse(IDwExpression dwExpression)
        {            
            if (_compiler is null)
                throw new NotSupportedException("Pre compiled!");

            // The expression object travels as custom data next to its text, so the compiler sees
            // more than the raw string.
            var data = new DwCompileParserData(dwExpression);

            var op = new DwCompileParserOptions(dwExpression.Expression, _dwMeta, data);
         
            try
            {
                return _compiler.Parse(op);
            }
            catch (Exception ex)
            {
                string msg = string.Format(Properties.Resource.DWEXPR_PARSE_ERROR, dwExpression.Expression, ex.Message);
                throw new Exception(msg, ex);
            }
        }
        public LambdaDelegate Compile(string expression)
            => this.Parse(expression).Compile();

        public LambdaDelegate Compile(IDwExpression dwExpression)
            => this.Parse(dwExpression).Compile();

        public object Evaluate(string expression, IDataStoreBase dataStore, IDwRow row = null)
        {
            if (_compiler is null)
                throw new NotSupportedException("Real-time calculation!");
            // A null row is allowed and is simply wrapped as the parser data.
            var data = new DwEvaluateParserData(row);
            var op = new DwEvaluateParserOptions(expression, dataStore, data);
            return this.Evaluate(op);
        }

        public object Evaluate(EvaluateParserOptions options)
        {
            if (_compiler is null)
                throw new NotSupportedException("Real-time calculation!");
            return _evaluater.Parse(options);
        }
    }
}
