/*
 * Builds one service container holding logging and the compile and evaluate expression parsers,
 * and hands out evaluators that share it. Current is a process-wide instance, so the container is
 * built once and reused for every model type.
 */
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;
using System;

namespace RalmeLia.Data
{
    internal class DefaultExpressionEvalFactory
    {
        private readonly IServiceProvider _provider;

        public DefaultExpressionEvalFactory()
        {
            _provider = new ServiceCollection().AddLogging().AddCompileExpression().AddEvaluateExpression().BuildServiceProvider();
        }

        public static readonly DefaultExpressionEvalFactory Current = new();

        public IDefaultExpressionEval GetExpressionEval(Type modelType)
        {
            return new DefaultExpressionEval(_provider, modelType);
        }
    }
}
