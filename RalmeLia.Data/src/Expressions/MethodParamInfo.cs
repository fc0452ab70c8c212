using System;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// One parameter of a parsed method: its name, the parser's own form of it (Value), its CLR type
    /// and, for optional parameters, the declared default.
    /// </summary>
    public class MethodParamInfo<TParam>
    {
        public MethodParamInfo(string name, TParam value, Type type, bool isNotNull, bool isOptional, object defaultValue)
        {
            Name = name;
            Value = value;
            Type = type;
            Default = defaultValue;
        }

        public string Name { get; }

        public TParam Value { get; }

        public Type Type { get; }

        public object Default { get; }
    }
}
