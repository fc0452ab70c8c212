using System.Text.Json;

/// <summary>
/// JSON text for the tamper-proof answers, and the check of the instance values the bootstrap
/// data gives.
/// </summary>
internal static class JsonSerializerHelper
{
    public static string Serialize(object value) => JsonSerializer.Serialize(value);

    /// <summary>
    /// An instance value stands only with the manifest it is checked against; a blank one fails.
    /// </summary>
    public static ValueResult<string> ValidateKey(string value, string manifest)
    {
        var result = new ValueResult<string>(value);
        if (string.IsNullOrWhiteSpace(value) || string.IsNullOrWhiteSpace(manifest))
        {
            result.Succeeded = false;
            result.ErrorMessage = Messages.InvalidBootstrapData;
        }
        return result;
    }
}
