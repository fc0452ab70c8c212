using System.Text.Json;

/// <summary>
/// Writes every property name in lower case.
/// </summary>
internal sealed class LowerCaseNamingPolicy : JsonNamingPolicy
{
    public override string ConvertName(string name) => name.ToLowerInvariant();
}
