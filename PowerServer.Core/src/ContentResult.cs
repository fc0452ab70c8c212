using PowerServer.Core;
using System.Text.Json.Serialization;

internal sealed class ContentResult : IContentResultSet
{
    /// <summary>
    /// Columns and Data are written into the JSON as raw text, not as quoted strings.
    /// </summary>
    [JsonConverter(typeof(RawStringJsonConverter))]
    public string Columns { get; set; } = null!;

    [JsonConverter(typeof(RawStringJsonConverter))]
    public string Data { get; set; } = null!;
}
