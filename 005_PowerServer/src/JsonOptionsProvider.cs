using System.Text.Json;
using RalmeLia.Data;

/// <summary>
/// The JSON data format: values as JSON, property names as they stand.
/// </summary>
internal sealed class JsonOptionsProvider : DataFormatHandler
{
    private static readonly JsonSerializerOptions options = new()
    {
        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public override DataFormat Format => DataFormat.Json;

    public override string Serialize(object value) => JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), options);
}
