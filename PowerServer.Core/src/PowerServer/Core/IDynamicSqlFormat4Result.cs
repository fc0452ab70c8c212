/*
 * A format-4 dynamic SQL result whose members match format 3 exactly, so the two formats can be
 * told apart only by interface type.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public interface IDynamicSqlFormat4Result : IDynamicSqlBaseResult
{
    [JsonIgnore]
    int ColumnCount { get;  }

    [JsonIgnore]
    [JsonConverter(typeof(RawStringJsonConverter))]
    string ColumnsData { get; }

    [JsonIgnore]
    int RowCount { get; }

    [JsonIgnore]
    [JsonConverter(typeof(RawStringJsonConverter))]
    string ResponseData { get; }

}
