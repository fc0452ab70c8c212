/*
 * Outcome of reselecting a DataWindow row: the SQL code and error text, the row data, its format
 * and the SQL syntax.
 */
using System.Text.Json.Serialization;

using RalmeLia.Data;

namespace PowerServer.Core
{
    public interface IDataWindowReselectRowResult : IBaseResult
    {
        /// <summary>
        /// These are written in the order SqlDbCode (2), SqlErrText (3), Data (6), and members with
        /// no order count as 0 and come first.
        /// </summary>
        [JsonPropertyOrder(2)]
        int SqlDbCode { get; }

        [JsonPropertyOrder(3)]
        string SqlErrText { get; }

        [JsonPropertyOrder(6)]
        [JsonConverter(typeof(RawStringJsonConverter))]
        string Data { get; }

        [JsonIgnore]
        DataFormat DataFormat  { get; } 

        [JsonIgnore]
        string SqlSyntax { get;  }

     }
}
