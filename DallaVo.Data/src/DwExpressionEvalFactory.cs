/*
 * Shares one service provider that has both the evaluate and compile expression services
 * registered. Each GetExpressionEval call returns a new DwExpressionEval bound to the given meta
 * but backed by that shared provider. AddGlobalFunc registers the static methods of TClass under
 * the Dw source kind with both metadata managers, skipping any manager the provider does not
 * supply.
 */
using RalmeLia.Expressions;
using System;
using System.Linq.Expressions;
using Microsoft.Extensions.DependencyInjection;

namespace DallaVo.Data
{
    class DwExpressionEvalFactory
    {
        public static readonly DwExpressionEvalFactory Current = new DwExpressionEvalFactory();

        private readonly IServiceProvider _provider;

        public DwExpressionEvalFactory()
        {
            var services = new ServiceCollection()
              .AddDwEvaluateExpression()
              .AddDwCompileExpression();

            _provider = services.BuildServiceProvider();
        }

        public IDwExpressionEval GetExpressionEval(IDwMeta dataObject)
        {
            return new DwExpressionEval(dataObject, _provider);
        }

        public void AddGlobalFunc<TClass>() where TClass : class
        {
            var expressionManager = _provider.GetService<IMetadataManager<Expression>>();
            var resultManager = _provider.GetService<IMetadataManager<EvaluateResult>>();

            expressionManager?.AddMethod<TClass>(DwSourceKind.Dw);
            resultManager?.AddMethod<TClass>(DwSourceKind.Dw);
        }
       
    }
}
