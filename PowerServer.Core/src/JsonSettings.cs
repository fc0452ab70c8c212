using System.Text.Json;
using Microsoft.Extensions.Diagnostics.HealthChecks;

/// <summary>
/// Serializer settings that lowercase property names and indent the output.
/// </summary>
internal sealed class JsonSettings
{
    private static readonly JsonSerializerOptions options = new()
    {
        PropertyNamingPolicy = new LowerCaseNamingPolicy(),
        WriteIndented = true
    };

    /// <summary>
    /// The values a client sent as JSON, as plain values.
    /// </summary>
    public static IList<object>? ReverseCopy(IList<object>? values) => values?.Select(ArgumentArrayConverter.Normalize).ToList();
}
