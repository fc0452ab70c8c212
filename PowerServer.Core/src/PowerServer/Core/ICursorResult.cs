/*
 * Cursor results add column count and data, row count and response data, and all four carry
 * JsonIgnore, so serialisation through this interface leaves them out.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public interface ICursorResult : IBaseResult
{
    [JsonIgnore]
    int ColumnCount { get; }

    [JsonIgnore]
    [JsonConverter(typeof(RawStringJsonConverter))]
    string ColumnsData { get; }

    [JsonIgnore]
    int RowCount { get; }

    [JsonIgnore]
    [JsonConverter(typeof(RawStringJsonConverter))]
    string ResponseData { get; }

}
