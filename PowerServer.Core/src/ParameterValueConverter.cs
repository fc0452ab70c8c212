using System.Collections.Generic;
using System.Linq;
using PowerServer.Core;

/// <summary>
/// Turns the parameter values a client sends as JSON into plain values.
/// </summary>
internal static class ParameterValueConverter
{
    public static object Convert(BaseSqlParameter parameter) => ArgumentArrayConverter.Normalize(parameter.ParameterValue);

    public static IList<object[]> NormalizeParmArray(IList<object[]> rows) => rows?.Select(row => row.Select(ArgumentArrayConverter.Normalize).ToArray()).ToList();

    public static IList<object[]>? Copy(IList<object[]>? rows) => NormalizeParmArray(rows);
}

/// <summary>
/// Names a parameter's type by the code the client sends.
/// </summary>
internal static class ParameterTypeMapper
{
    public static string GetProviderDbType(int code) => code.ToString(System.Globalization.CultureInfo.InvariantCulture);

    public static string IntAsParameterType(int code) => GetProviderDbType(code);
}
