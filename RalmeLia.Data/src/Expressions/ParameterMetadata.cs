using System;

namespace RalmeLia.Expressions;

/// <summary>
/// A parameter of the expression, keyed by its name (null for parameters found by type), with its
/// declared type.
/// </summary>
public class ParameterMetadata<TValue> : Metadata<TValue>
{
    public ParameterMetadata(string name, Type parameterType, TValue value) : base(name, value)
    {
        ParameterType = parameterType;
    }

    public Type ParameterType { get; }

    public override MetadataType Type => MetadataType.Parameter;
}
