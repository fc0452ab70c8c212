/*
 * Declares database connection parameters and several result shapes. IDBParm exposes host, port,
 * provider and formatting settings as read-only values, while its encryption string, behaviour
 * flags and command timeout can also be set. The result interfaces mark internal fields JsonIgnore
 * and route the raw Data and Columns strings through RawStringJsonConverter.
 */
using System.Collections.Generic;

namespace PowerServer.Core
{
    public interface IDBParm
    {
        int Port { get; }

        string Host { get; }

        string Others { get; }

        string Driver { get; }

        string Provider { get; }

        string DataBase { get; }

        string OJSyntax { get; }

        string CacheName { get; }
        string Namespace { get; }
        string CacheGroup { get; }
        string DataSource { get; }

        string ConnectString { get; }

        string NumericFormat { get; }

        string DateTimeFormat { get; }

        string ProviderString { get; }

        string DecimalSeparator { get; }

        string ConnectionProfileName { get; }

        /// <summary>
        /// Encrypt, the boolean flags below it and CommandTimeout are the only settable members, so
        /// code holding an IDBParm can change these and nothing above.
        /// </summary>
        string Encrypt { get; set; }

        bool Timestamp { get; set; }

        bool NCharBind { get; set; }

        bool TrimSpaces { get; set; }

        bool DisableBind { get; set; }

        bool LongConnection { get; set; }

        bool TrustedConnection { get; set; }

        bool DelimitIdentifier { get; set; }

        bool CommitOnDisconnect { get; set; }

        bool ProcedureInTransaction { get; set; }
        bool TrustServerCertificate { get; set; }

        int CommandTimeout { get; set; }
    }

    public interface IDescribeContentData
    {
        string Name { get; }

        /// <summary>
        /// DataType is nullable, so a described entry may carry no type while still having a Name
        /// and a Length.
        /// </summary>
        int? DataType { get; }

        int Length { get; }
    }

    public interface ICommandResult : IBaseResult
	{
        [System.Text.Json.Serialization.JsonIgnore]
        int Result { get; }

    }

    public interface IDataWindowCompositeResult
    {
      [System.Text.Json.Serialization.JsonIgnore]
      int RetrieveOrder { get;  }

      [System.Text.Json.Serialization.JsonIgnore]
      [System.Text.Json.Serialization.JsonPropertyOrder(0)]
      string RetrieveId { get;  }

      [System.Text.Json.Serialization.JsonIgnore]
      [System.Text.Json.Serialization.JsonPropertyOrder(1)]
      bool IsReport { get; }

      /// <summary>
      /// The written order is Properties (no order, so 0), then Columns (5), then Data (6), even
      /// though Data is declared first, and the other members are ignored.
      /// </summary>
      [System.Text.Json.Serialization.JsonPropertyOrder(6)]
      [System.Text.Json.Serialization.JsonConverter(typeof(RawStringJsonConverter))]
      string Data { get; }

      [System.Text.Json.Serialization.JsonPropertyOrder(5)]
      [System.Text.Json.Serialization.JsonConverter(typeof(RawStringJsonConverter))]
      string Columns { get; }

      [System.Text.Json.Serialization.JsonIgnore]
      [System.Text.Json.Serialization.JsonPropertyOrder(3)]
      int DwSqlDbCode { get;  }

      [System.Text.Json.Serialization.JsonIgnore]
      [System.Text.Json.Serialization.JsonPropertyOrder(4)]
      string DwSqlErrText { get;}

      IList<object> Properties { get; }

    }

    /// <summary>
    /// DataResults is a list of base results, so one queue result can hold results of different
    /// kinds.
    /// </summary>
    public interface IDataQueueResult : IBaseResult
    {
        IList<IBaseResult> DataResults { get; }
    }
}
