/*
 * Pairs an evaluated value with its type. A null type argument becomes typeof(object), so the
 * constructor never stores a null Type.
 */
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// Evaluate 결과 값을 참조하는 클래스
    /// </summary>
    public class EvaluateResult
    {
        public EvaluateResult(object? value, Type? type = null)
        {
            this.Value = value;
            this.Type = type ?? typeof(object);
        }

        public Type Type { get; set; }

        public object? Value { get; set; }
    }
}
