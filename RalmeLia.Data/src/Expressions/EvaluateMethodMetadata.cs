/*
 * Evaluation method metadata. It is built either by copying existing base metadata or from a name
 * and a single method.
 */
using System.Reflection;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// 메소드에 대한 메타정보
    /// </summary>
    public class EvaluateMethodMetadata : MethodMetadata<EvaluateResult, ParameterInfo>
    {
        public EvaluateMethodMetadata(MethodMetadata<EvaluateResult, ParameterInfo> metadata) : base(metadata)
        {
        }
        public EvaluateMethodMetadata(string name, EvalMethodDataInfo method)
            : base(name, method)
        {
        }
    }
}
