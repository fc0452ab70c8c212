/*
 * Evaluates function calls whose arguments are query expressions. The argument is rebuilt as a
 * System.Linq.Expressions tree by a ForQueryExpressionVisitor, using the Expression-typed policy
 * and visitor taken from the service provider. That tree is run through the provider's NestParser,
 * its result is wrapped in a one-element list, and the named method is invoked with that list. The
 * statement type recorded for the built tree is copied onto the method result in the outer
 * options. EvaluateOtherExpressionVisitor takes this path when the provider marks the function as
 * query-only, or when the ordinary visit throws NotSupportedException.
 */
using System;
using System.Linq.Expressions;
using DataWindow.Grammar.Antlr;
using DallaVo.Data.Properties;
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    #region NEST Visitor
    internal class EvaluateForQueryExpressionVisitor : ForQueryExpressionVisitor<EvaluateResult>
    {
        public EvaluateForQueryExpressionVisitor(IServiceProvider services)
            : base(services)
        {
        }

        public override EvaluateResult Visit(IExpressionVisitor<EvaluateResult> treeVisitor, DataWindowParser.Expression_for_functionContext context, ParserOptions<EvaluateResult> options)
        {
            // Nested options are created from the outer ones and receive the statement types
            // recorded while the tree is built.
            ParserOptions<Expression> evalOptions = _provider.NestParser.CreateOptions(options);
            var policy = _services.GetService<IPolicyProvider<Expression>>();
            var evalVisitor = _services.GetService<IExpressionVisitor<Expression>>();
            // Both services must be registered; otherwise evaluation stops with a
            // NotImplementedException carrying the resource message.
            if (evalVisitor is null || policy is null)
                throw new NotImplementedException(Resource.DWEXPR_FOREXCEPTION_ERROR);

            // The cast assumes the registered policy also implements
            // IDwPolicyProvider<Expression>; if it does not, an InvalidCastException is thrown.
            var visitor = new ForQueryExpressionVisitor((IDwPolicyProvider<Expression>)policy, evalVisitor);
            var expr = visitor.Visit(context.expression_for_query(), evalOptions);

            var forResult = _provider.NestParser.Invoke(options, expr, evalOptions);
            // The nested result is passed as one list argument, so the target method must accept a
            // list rather than the bare value.
            var result = _provider.List(new EvaluateResult[] { forResult });
            var name = context.TOKEN_IDENTIFIER().GetText();
            if (_provider.TryInvokeMethod(name, result, options, out var functionResult))
            {
                // The statement type found while evaluating the nested query is carried over to the
                // method's result, so later steps still see it.
                if (evalOptions.StatementTypes.TryGetValue(expr, out var type))
                    options.StatementTypes[functionResult] = type;
                return functionResult;
            }
            // Reached when no method with this name accepts the list argument.
            throw new MethodNotSupportedException(name);
        }
    }
    #endregion

    #region Other Function visitor
    internal class EvaluateOtherExpressionVisitor : OtherFunctionExpressionVisitor<EvaluateResult, DataWindowParser.Expression_other_functionContext>
    {
        public EvaluateOtherExpressionVisitor(IServiceProvider services)
            : base(services)
        {
        }
        public override EvaluateResult Visit(IExpressionVisitor<EvaluateResult> treeVisitor, DataWindowParser.Expression_other_functionContext context, ParserOptions<EvaluateResult> options)
        {
            //Collections or Query types
            var name = context.TOKEN_IDENTIFIER().GetText();
            // Query-only functions skip the ordinary visit entirely; the check applies only when
            // the provider is the DataWindow policy provider.
            if ((_provider is DwEvaluatePolicyProvider provider) && provider.IsForQueryFunction(name, options))
                return NestParse(treeVisitor, context, options);

            // An ordinary visit that reports NotSupportedException gets a second try as a nested
            // query; other exceptions pass through.
            try
            {
                return base.Visit(treeVisitor, context, options);
            }
            catch (NotSupportedException)
            {
                return NestParse(treeVisitor, context, options);
            }
        }

        private EvaluateResult NestParse(IExpressionVisitor<EvaluateResult> treeVisitor, DataWindowParser.Expression_other_functionContext context, ParserOptions<EvaluateResult> options)
        {
            var aguments = context.expression_list();
            var name = context.TOKEN_IDENTIFIER().GetText();
            // A call without an argument list cannot be evaluated as a nested query and ends with
            // MethodNotSupportedException.
            if (aguments != null)
            {
                ParserOptions<Expression> evalOptions = _provider.NestParser.CreateOptions(options);
                var policy = _services.GetService<IPolicyProvider<Expression>>();
                var evalVisitor = _services.GetService<IExpressionVisitor<Expression>>();
                if (evalVisitor is null || policy is null)
                    throw new NotImplementedException(Resource.DWEXPR_FOREXCEPTION_ERROR);

                var visitor = new ForQueryExpressionVisitor((IDwPolicyProvider<Expression>)policy, evalVisitor);
                Expression expr = null;
                // Any failure while building the tree is reported as MethodNotSupportedException
                // for this function name, and the original exception is not kept.
                try
                {
                    expr = visitor.Visit(aguments, evalOptions);
                }
                catch (Exception)
                {
                    throw new MethodNotSupportedException(name);
                }

                // The nested pipeline mirrors the path in EvaluateForQueryExpressionVisitor:
                // invoke the tree, wrap the result in a list, call the method and copy the
                // statement type.
                var forResult = _provider.NestParser.Invoke(options, expr, evalOptions);
                forResult = _provider.List(new EvaluateResult[] { forResult });
                if (_provider.TryInvokeMethod(name, forResult, options, out var functionResult))
                {
                    if (evalOptions.StatementTypes.TryGetValue(expr, out var type))
                        options.StatementTypes[functionResult] = type;
                    return functionResult;
                }
            }
            throw new MethodNotSupportedException(name);
        }
    }
    #endregion
}
