using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// Turns the argument arrays a client sends as JSON into plain values, and the parsed arguments
/// into the values and SQL parameters a statement is run with.
/// </summary>
internal static class ArgumentArrayConverter
{
    /// <summary>
    /// A JSON value as a plain value: text, a whole number as long, any other number as decimal,
    /// true or false, null, an array as a list and an object as a dictionary.
    /// </summary>
    public static object Normalize(object value)
    {
        return value switch
        {
            JsonElement element => element.ValueKind switch
            {
                JsonValueKind.String => element.GetString(),
                JsonValueKind.Number => element.TryGetInt64(out var number) ? number : element.GetDecimal(),
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.Array => element.EnumerateArray().Select(item => Normalize(item)).ToList(),
                JsonValueKind.Object => element.EnumerateObject().ToDictionary(property => property.Name, property => Normalize(property.Value)),
                _ => null,
            },
            object[] array => array.Select(Normalize).ToList(),
            _ => value,
        };
    }

    public static IEnumerable<IList<object>> NormalizeRows(IEnumerable<object[]> rows) => rows.Select(row => (IList<object>)row.Select(Normalize).ToList());

    public static IEnumerable<IList<object>> NoneBlobParameters(IEnumerable<object[]> rows) => NormalizeRows(rows);

    public static IList<ValueDescriptor> ToDescriptors(IEnumerable<BaseSqlParameter> parameters)
    {
        return (parameters ?? Enumerable.Empty<BaseSqlParameter>()).Select(parameter => new ValueDescriptor(parameter)).ToList();
    }

    /// <summary>
    /// One parameter for each argument, typed by its value.
    /// </summary>
    public static ISqlParameter[] ToSqlParameters(IList<ValueDescriptor> descriptors)
    {
        return descriptors.Select(descriptor => SqlBuilder.Parameter(descriptor.GetValue()?.GetType() ?? typeof(object), descriptor.GetName())).ToArray();
    }
}

/// <summary>
/// One argument of a statement or a retrieve: its value, or the parent column it is read from.
/// </summary>
internal sealed class ValueDescriptor
{
    /// <summary>
    /// The category a client gives an argument that names a column of the parent DataWindow.
    /// </summary>
    private const int ColumnReference = 1;

    private readonly BaseSqlParameter _parameter;

    public ValueDescriptor(BaseSqlParameter parameter)
    {
        _parameter = parameter;
    }

    public string GetName() => _parameter.ParameterName ?? string.Empty;

    public object GetValue() => ArgumentArrayConverter.Normalize(_parameter.ParameterValue);

    public bool IsColumnReference() => _parameter.Category == ColumnReference;

    public string GetColumnName() => GetValue() as string ?? GetName();
}
