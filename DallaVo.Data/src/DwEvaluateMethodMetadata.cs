/*
 * Extends evaluate-method metadata so that adding a method also records whether any added method
 * is marked for query.
 */
using System.Reflection;
using RalmeLia.Expressions;

namespace DallaVo.Data;

public class DwEvaluateMethodMetadata : EvaluateMethodMetadata
{
    public bool HasForQuery { get; private set; }

    public DwEvaluateMethodMetadata(EvaluateMethodMetadata metadata) : base(metadata)
    { }

    public DwEvaluateMethodMetadata(string name, DwEvaluateMethodDataInfo method) : base(name, method)
    { }

    public override void AddMethod(MethodDataInfo<EvaluateResult, ParameterInfo> method)
    {
        // The cast throws for any other method type, and the flag is only ever set to true here,
        // so one query method keeps it true.
        if (((DwEvaluateMethodDataInfo) method).IsForQuery)
            HasForQuery = ((DwEvaluateMethodDataInfo) method).IsForQuery;
        base.AddMethod(method);
    }
}
