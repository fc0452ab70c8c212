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
    /// Models go out as RalmeLia.Data writes them, an object of values by property name each.
    /// </summary>
    public override string Serialize(object value) => value switch
    {
        IEnumerable<DynamicModel> models => models.ToJsonString(),
        DynamicModel model => model.ToJsonString(),
        _ => JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), options),
    };
}
