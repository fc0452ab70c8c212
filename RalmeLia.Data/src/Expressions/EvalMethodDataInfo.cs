/*
 * Method descriptor for evaluation. Both constructors forward everything to the base class
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// Method에 대한 정보를 담는 클래스
    /// </summary>
    public class EvalMethodDataInfo : MethodDataInfo<EvaluateResult, ParameterInfo>
    {
        /// <summary>
        /// Built from reflection, with a factory that produces a generic variant for the given type
        /// arguments.
        /// </summary>
        public EvalMethodDataInfo(MethodInfo method,
            Func<Type[], EvalMethodDataInfo> makeGeneric)
            : base(method, makeGeneric)
        {

        }

        /// <summary>
        /// Built from a name, a body and a parameter list. Both indices default to -1 and are
        /// passed on as given.
        /// </summary>
        public EvalMethodDataInfo(string name, EvaluateResult body,
            List<MethodParamInfo<ParameterInfo>> parameters, int variableParamIndex = -1, int optionalParamIndex = -1)
            : base(name, body, parameters, variableParamIndex, optionalParamIndex)
        {
        }
    }
}
