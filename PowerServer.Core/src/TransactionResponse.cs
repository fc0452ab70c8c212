/*
 * Holds a transaction's SQL outcome: codes, error text, row count, return data and ids.
 */
using System.Text.Json.Serialization;
using PowerServer.Core;

internal sealed class TransactionResponse : IResponseTransaction
{
    public int SQLCode { get; set; }

    public int SQLDBCode { get; set; }

    public string SQLErrText { get; set; }

    public int SQLNRows { get; set; }

    public string SQLReturnData { get; set; }

    public string TransactionId { get; set; }

    /// <summary>
    /// Kept in memory but left out of the serialized JSON.
    /// </summary>
    [JsonIgnore]
    public string TransactionName { get; set; }
}
