/*
 * Builds evaluation method metadata on top of the base meta parser. It exposes its own singleton
 * and a GetMethodMeta that wraps each base entry in DwEvaluateMethodMetadata. It also overrides
 * the hooks that create per-method and per-parameter data, so each method records whether any
 * parameter is a for-query.
 */
using RalmeLia.Expressions;
using System.Reflection;

namespace DallaVo.Data;

public class DwEvaluateMethodMetaParser : EvaluateMethodMetaParser
{
    /// <summary>
    /// 'new' hides the base singleton, so code reaching Instance through the base type still gets
    /// the base instance.
    /// </summary>
    public new static readonly DwEvaluateMethodMetaParser Instance = new();

    public new IDictionary<string, DwEvaluateMethodMetadata> GetMethodMeta(Type type, object instance = null)
    {
        var original = base.GetMethodMeta(type, instance);
        return original.ToDictionary(x => x.Key, x => new DwEvaluateMethodMetadata(x.Value));
    }

    protected override MethodDataInfo<EvaluateResult, ParameterInfo> GenerateMethod
    (
        MethodInfo method,
        List<MethodParamInfo<ParameterInfo>> paramInfos,
        int variableParamIndex,
        int optionalParamIndex
    )
    {
        return new DwEvaluateMethodDataInfo
        (
            method.Name,
            new(method),
            paramInfos,
            paramInfos.Any(static x => typeof(IForQuery).IsAssignableFrom(x.Type)),
            variableParamIndex,
            optionalParamIndex
        );
    }

    protected override MethodParamInfo<ParameterInfo> GenerateParam
    (
        ParameterInfo parameter,
        bool isNotNull
    )
    {
        return new
        (
            parameter.Name,
            parameter,
            parameter.ParameterType,
            isNotNull,
            parameter.IsOptional,
            parameter.DefaultValue
        );
    }
}
