/*
 * One result set as two strings, Columns and Data, each serialised through RawStringJsonConverter
 * instead of the default string handling.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public interface IContentResultSet
{
    [JsonConverter(typeof(RawStringJsonConverter))]
    public string Columns { get; }

    [JsonConverter(typeof(RawStringJsonConverter))]
    public string Data { get; }
}
