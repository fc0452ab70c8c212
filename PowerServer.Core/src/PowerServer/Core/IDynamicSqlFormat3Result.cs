/*
 * A format-3 dynamic SQL result with column count and data, row count and response data, all
 * JsonIgnore. Its members match the format-4 interface exactly.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public interface IDynamicSqlFormat3Result : IDynamicSqlBaseResult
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
