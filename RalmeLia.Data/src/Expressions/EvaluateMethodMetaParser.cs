/*
 * Reflects a type's methods into evaluation metadata. The base parser walks the methods, and these
 * overrides decide how each method and parameter is represented. GetMethodMeta then wraps each
 * per-name result in EvaluateMethodMetadata under the same key.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// 메소드를 사용하기 위해 메타 파서
    /// </summary>
    public class EvaluateMethodMetaParser : MethodMetaParser<EvaluateResult, ParameterInfo>
    {
        public IDictionary<string, EvaluateMethodMetadata> GetMethodMeta(Type type, object? instance = null)
        {
            return base.GetMethodMeta(type, instance).ToDictionary(x => x.Key, x => new EvaluateMethodMetadata(x.Value));
        }

        protected override MethodDataInfo<EvaluateResult, ParameterInfo> GenerateMethod(
            MethodInfo method, List<MethodParamInfo<ParameterInfo>> paramInfos, int variableParamIndex, int optionalParamIndex)
        {
            // The body holds the MethodInfo itself, typed as object because no type is given.
            return new EvalMethodDataInfo(method.Name, new EvaluateResult(method), paramInfos, variableParamIndex, optionalParamIndex);
        }

        protected override MethodParamInfo<ParameterInfo> GenerateParam(ParameterInfo parameter, bool isNotNull)
        {
            // Copies the name, declared type, optional flag and default value, which CreateDefault
            // in the matcher later converts.
            return new MethodParamInfo<ParameterInfo>(parameter.Name, parameter, parameter.ParameterType, isNotNull, parameter.IsOptional, parameter.DefaultValue);
        }
    }
}
