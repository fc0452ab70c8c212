/*
 * Wraps the compile and evaluate expression parsers taken from a service provider, using the
 * "Default" kind for both. Compile turns an expression into a reusable delegate for one model
 * type, while Evaluate parses and runs an expression against a given model in one step.
 */
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;
using System;

namespace RalmeLia.Data
{
    internal class DefaultExpressionEval : IDefaultExpressionEval, ICompilable
    {
        private readonly Type _modelType;
        private readonly IEvaluateExpressionParser _evaluater;
        private readonly ICompileExpressionParser _compiler;

        public DefaultExpressionEval(IServiceProvider provider, Type modelType)
        {
            _modelType = modelType;
            // GetService returns null for an unregistered service; the guards below then throw
            // NotSupportedException before any parsing happens.
            _compiler = provider.GetService<ICompileExpressionParser>();
            _evaluater = provider.GetService<IEvaluateExpressionParser>();
        }

        private ICompileScript Parse(string expression)
        {
            if (_compiler == null)
            {
                throw new NotSupportedException("Pre compiled!");
            }

            var option = new CompileParserOptions(expression, "Default", _modelType);
            return _compiler.Parse(option);
        }

        public LambdaDelegate Compile(string expression)
        {
            var script = Parse(expression);
            return script.Compile();
        }

        public object Evaluate(string expression, object model)
        {
            if (_compiler == null)
            {
                throw new NotSupportedException("Real-time calculation!");
            }

            var option = new EvaluateParserOptions(expression, "Default", model);
            // Wraps the expression and model into options and delegates to the overload below, so
            // both entry points reach the same evaluate parser.
            return Evaluate(option);
        }

        public object Evaluate(EvaluateParserOptions options)
        {
            if (_compiler == null)
            {
                throw new NotSupportedException("Real-time calculation!");
            }

            return _evaluater.Parse(options);
        }
    }
}
