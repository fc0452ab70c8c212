/*
 * Builds method metadata for Dw compiles on top of the base meta parser. Each parameter becomes a
 * ParameterExpression, and each method becomes a lambda that calls it with no target and converts
 * the result to its return type. A method is flagged as ForQuery when any of its parameters is
 * IForQuery-compatible. The public lookup wraps every base entry in DwCompileMethodMetadata.
 */
using RalmeLia.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace DallaVo.Data
{
    /// <summary>
    /// Dw编译方法的元数据解析器
    /// </summary>
    public class DwCompileMethodMetaParser : CompileMethodMetaParser
    {
        /// <summary>
        /// Shared instance; the class has no other state.
        /// </summary>
        public static readonly DwCompileMethodMetaParser Instance = new DwCompileMethodMetaParser();

        /// <summary>
        /// 获取方法的元数据
        /// </summary>
        public new IDictionary<string, DwCompileMethodMetadata> GetMethodMeta(Type type, object instance = null)
        {
            // Declared with new, so only calls made through a DwCompileMethodMetaParser reference
            // get the wrapped dictionary; keys pass through unchanged.
            return base.GetMethodMeta(type, instance).ToDictionary(x => x.Key, x => new DwCompileMethodMetadata(x.Value));
        }

        protected override MethodDataInfo<Expression, ParameterExpression> GenerateMethod(MethodInfo method, List<MethodParamInfo<ParameterExpression>> paramInfos, int variableParamIndex, int optionalParamIndex)
        {
            var paramExps = paramInfos.Select(x => x.Value);
            // A null target means the call is static; the true argument asks for tail-call
            // compilation of the lambda.
            var lambda = Expression.Lambda(Expression.Convert(Expression.Call(null, method, paramExps), method.ReturnType), true, paramExps);
            // IsForQuery is set when any parameter type is IForQuery or assignable to it.
            return new PbExprMethodDataInfo(method.Name, lambda, paramInfos, paramInfos.Any(x => typeof(IForQuery).IsAssignableFrom(x.Type)), variableParamIndex, optionalParamIndex);
        }

        protected override MethodParamInfo<ParameterExpression> GenerateParam(ParameterInfo parameter, bool isNotNull)
        {
            // The ParameterExpression is left unnamed; the name, optional flag and default value
            // are carried in the param info instead.
            return new MethodParamInfo<ParameterExpression>(parameter.Name, Expression.Parameter(parameter.ParameterType), parameter.ParameterType, isNotNull, parameter.IsOptional, parameter.DefaultValue);
        }
    }

    /// <summary>
    /// 扩展的表达式方法元数据
    /// </summary>
    public class PbExprMethodDataInfo : ExprMethodDataInfo
    {
        /// <summary>
        /// 是否使用ForQuery进行服务
        /// </summary>
        public bool IsForQuery { get; }

        public PbExprMethodDataInfo(MethodInfo method, bool isForQuery, Func<Type[], PbExprMethodDataInfo> makeGeneric) : base(method, makeGeneric)
        {
            IsForQuery = isForQuery;
        }

        /// <summary>
        /// 供泛型方法使用,非反射调用
        /// </summary>
        public PbExprMethodDataInfo(string name, Expression body, List<MethodParamInfo<ParameterExpression>> parameters, bool isForQuery = false, int variableParamIndex = -1, int optionalParamIndex = -1) : base(name, body, parameters, variableParamIndex, optionalParamIndex)
        {
            IsForQuery = isForQuery;
        }
    }
}
