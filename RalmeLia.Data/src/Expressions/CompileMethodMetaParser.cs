/*
 * Turns the public methods of a type into expression-based metadata. Each parameter becomes a
 * fresh ParameterExpression, and each method becomes a lambda that calls the method with those
 * parameters. The hiding GetMethodMeta rewraps every base result as CompileMethodMetadata, which
 * is the type CompileMetadataCollection casts its entries to.
 */
using Antlr4.Runtime.Misc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace RalmeLia.Expressions
{
    public class CompileMethodMetaParser : MethodMetaParser<Expression, ParameterExpression>
    {
        public new IDictionary<string, CompileMethodMetadata> GetMethodMeta(Type type, object instance = null)
        {
            return base.GetMethodMeta(type, instance)
                .ToDictionary(x => x.Key, x => new CompileMethodMetadata(x.Value));
        }

        protected override MethodDataInfo<Expression, ParameterExpression> GenerateMethod(MethodInfo method, List<MethodParamInfo<ParameterExpression>> paramInfos, int variableParamIndex, int optionalParamIndex)
        {
            var parameters = paramInfos.Select(x => x.Value);

            // The call has a null instance, so only static methods fit. The body is converted to
            // the declared return type, and the lambda is marked for tail calls.
            var expr = Expression.Lambda(Expression.Convert(Expression.Call(null, method, parameters), method.ReturnType), true, parameters);
            return new ExprMethodDataInfo(method.Name, expr, paramInfos, variableParamIndex, optionalParamIndex);

        }

        protected override MethodParamInfo<ParameterExpression> GenerateParam(ParameterInfo parameter, bool isNotNull)
        {
            return new MethodParamInfo<ParameterExpression>(parameter.Name,
                Expression.Parameter(parameter.ParameterType),
                parameter.ParameterType,
                isNotNull,
                parameter.IsOptional,
                parameter.DefaultValue);
        }
    }
}
