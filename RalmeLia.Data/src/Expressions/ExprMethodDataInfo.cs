/*
 * Expression-tree method entry with two ways to build it: from a reflected MethodInfo plus a
 * factory that closes it over given type arguments, or from a name, a lambda body and parameter
 * infos, with both indices defaulting to -1.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace RalmeLia.Expressions
{
    public class ExprMethodDataInfo : MethodDataInfo<Expression, ParameterExpression>
    {
        public ExprMethodDataInfo(MethodInfo method, Func<Type[], ExprMethodDataInfo> makeGeneric) :
            base(method, makeGeneric)
        {
        }

        public ExprMethodDataInfo(string name,
           Expression body,
           List<MethodParamInfo<ParameterExpression>> parameters,
           int variableParamIndex = -1,
           int optionalParamIndex = -1) :
           base(name, body, parameters, variableParamIndex, optionalParamIndex)
        {
        }
    }
}
