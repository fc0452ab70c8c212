/*
 * Classes that System.Text.Json fills from a connect request, holding the transaction's connection
 * settings and its SQL status fields. The boolean flags are read through FlexibleBoolConverter
 * instead of the default bool handling. Connection parameters can arrive in two forms: a raw
 * string under "dbparm" or a structured object under "dbparm2". Both properties are kept, so the
 * caller chooses which one to use.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestConnectTransaction
{
	public RequestConnectTransaction() { }

	/// <summary>
	/// Bound with FlexibleBoolConverter, so what the JSON may hold here depends on that converter
	/// and not only on true/false literals.
	/// </summary>
	[JsonPropertyName("autocommit")]
	[JsonConverter(typeof(FlexibleBoolConverter))]
	public bool AutoCommit { get; set; }

	[JsonPropertyName("database")]
	public string? Database { get; set; }

	[JsonPropertyName("dbms")]
	public string? DBMS { get; set; }

	/// <summary>
	/// The structured form of the connection parameters. The raw "dbparm" string further down is a
	/// separate property, and it is not derived from this object.
	/// </summary>
	[JsonPropertyName("dbparm2")]
	public RequestConnectTransactionDbParm? DBParm2 { get; set; }

	[JsonPropertyName("dbparm")]
	public string? DBParmString { get; set; }

	[JsonPropertyName("dbpass")]
	public string? DBPass { get; set; }

	[JsonPropertyName("lock")]
	public string? Lock { get; set; }

	[JsonPropertyName("logid")]
	public string? LogID { get; set; }

	[JsonPropertyName("logpass")]
	public string? LogPass { get; set; }

	[JsonPropertyName("servername")]
	public string? ServerName { get; set; }

	/// <summary>
	/// The SQL status fields are plain ints, so a missing key leaves them at 0.
	/// </summary>
	[JsonPropertyName("sqlcode")]
	public int SQLCode { get; set; }

	[JsonPropertyName("sqldbcode")]
	public int SQLDBCode { get; set; }

	[JsonPropertyName("sqlerrtext")]
	public string? SQLErrText { get; set; }

	[JsonPropertyName("sqlnrows")]
	public int SQLNRows { get; set; }

	[JsonPropertyName("sqlreturndata")]
	public string? SQLReturnData { get; set; }

	[JsonPropertyName("userid")]
	public string? UserID { get; set; }
}

/// <summary>
/// Its properties have no JsonPropertyName attributes, so they bind under their own property names
/// as shaped by the serializer options in use.
/// </summary>
public class RequestConnectTransactionDbParm
{
	public RequestConnectTransactionDbParm() { }

	[JsonConverter(typeof(FlexibleBoolConverter))]
	public bool DelimitIdentifier { get; set; }

	[JsonConverter(typeof(FlexibleBoolConverter))]
	public bool DisableBind { get; set; }

	[JsonConverter(typeof(FlexibleBoolConverter))]
	public bool CommitOnDisconnect { get; set; }

	[JsonConverter(typeof(FlexibleBoolConverter))]
	public bool TrimSpaces { get; set; }

	public string? DateTimeFormat { get; set; }

	/// <summary>
	/// An absent key leaves this at 0. Any meaning of 0 is up to the consumer.
	/// </summary>
	public int CommandTimeout { get; set; }

	public string? CacheName { get; set; }

	public string? ConnectionProfileName { get; set; }

	public string? Others { get; set; }

	public string? Driver { get; set; }

	public string? ConnectString { get; set; }

	public string? Provider { get; set; }

	public string? NumericFormat { get; set; }

	public string? DecimalSeparator { get; set; }

	public string? DataSource { get; set; }

	public string? Namespace { get; set; }
}
