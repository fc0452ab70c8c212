/*
 * Outcome of a DataWindow update, where only Data, typed object, is serialised from this
 * interface, while format, SQL, buffer, row id and the inserted, updated and deleted counts carry
 * JsonIgnore.
 */
using System.Text.Json.Serialization;

using RalmeLia.Data;

namespace PowerServer.Core;

public interface IDataWindowUpdateResult : IBaseResult
{
    object Data { get; }

    [JsonIgnore]
    DataFormat DataFormat { get; }

    [JsonIgnore]
    string SqlSyntax { get; }

    [JsonIgnore]
    int DwBuffer { get; }

    [JsonIgnore]
    int RowId { get; }

    [JsonIgnore]
    int RowsInserted { get; }

    [JsonIgnore]
    int RowsUpdated { get; }

    [JsonIgnore]
    int RowsDeleted { get; }

}
