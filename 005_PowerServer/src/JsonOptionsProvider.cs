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

    /// <summary>
    /// Dynamic models go out as objects keyed by column name, as the data library writes them;
    /// any other value as plain JSON.
    /// </summary>
    public override string Serialize(object value) => value switch
    {
        DynamicModel model => model.ToJsonString(),
        IEnumerable<DynamicModel> models => models.ToJsonString(),
        _ => JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), options),
    };
}
