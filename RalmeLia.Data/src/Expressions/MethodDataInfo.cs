using System;
using System.Collections.Generic;
using System.Reflection;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// One overload of a method: its body in the parser's form and its parameters. A
    /// VariableParamIndex of -1 means there is no params parameter. An open generic method is
    /// known by name only, with no parameters and no body.
    /// </summary>
    public class MethodDataInfo<TData, TParam>
    {
        public MethodDataInfo(MethodInfo method, Func<Type[], MethodDataInfo<TData, TParam>> makeGeneric)
        {
            Name = method.Name;
            Parameters = new List<MethodParamInfo<TParam>>();
            VariableParamIndex = -1;
        }

        public MethodDataInfo(string name, TData body, List<MethodParamInfo<TParam>> parameters, int variableParamIndex = -1, int optionalParamIndex = -1)
        {
            Name = name;
            Body = body;
            Parameters = parameters;
            VariableParamIndex = variableParamIndex;
        }

        public string Name { get; }

        public TData Body { get; }

        public IReadOnlyList<MethodParamInfo<TParam>> Parameters { get; }

        public int VariableParamIndex { get; }
    }
}
