/*
 * Connect payload naming a cache, its group (defaulting to "local") and a transaction, plus an
 * encoded Params string. The string overload of DescryptDbParam decodes Params for the given
 * protocol version, parses it as JSON, normalizes the values and hands them to the list overload.
 * The list overload maps them by position into a fresh RequestConnectTransaction.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestConnectOperation
{
	private string? _cacheName;
	private string _cacheGroup = "local";
	private string? _transactionName;
	private RequestConnectTransaction? _transaction;
	private string? _params;

	public RequestConnectOperation() { }

	#region Public properties

	[JsonPropertyName("cachename")]
	public string? CacheName { get => _cacheName; set => _cacheName = value; }

	[JsonPropertyName("cachegroup")]
	public string CacheGroup { get => _cacheGroup; set => _cacheGroup = value; }

	[JsonPropertyName("transactionname")]
	public string? TransactionName { get => _transactionName; set => _transactionName = value; }

	/// <summary>
	/// Has no JSON name of its own; it is filled from Params rather than read directly from the
	/// payload.
	/// </summary>
	public RequestConnectTransaction? Transaction { get => _transaction; set => _transaction = value; }

	[JsonPropertyName("params")]
	public string? Params { get => _params; set => _params = value; }


	/// <summary>
	/// Position map: 0 DBMS, 1 ServerName, 2 LogID, 3 LogPass, 4 Database, 5 UserID, 6 DBPass, 7
	/// DBParmString, 8 AutoCommit, 9 Lock. Missing or wrongly typed entries are skipped, leaving
	/// that property at its default, and entries past index 9 are ignored. Example: ["ODBC", "srv",
	/// 5] sets DBMS and ServerName and skips LogID because 5 is not a string.
	/// </summary>
	internal void DescryptDbParam(IList<dynamic?>? dbParam)
	{
		// A null or empty list leaves any existing Transaction untouched; otherwise it is replaced
		// entirely.
		if (dbParam == null || dbParam.Count < 1)
		{
			return;
		}
		Transaction = new RequestConnectTransaction();
		int ipos = 0;
		if (dbParam.Count > ipos && dbParam[ipos] is string dBMS)
		{
			Transaction.DBMS = dBMS;
		}
		ipos = 1;
		if (dbParam.Count > ipos && dbParam[ipos] is string serverName)
		{
			Transaction.ServerName = serverName;
		}
		ipos = 2;
		if (dbParam.Count > ipos && dbParam[ipos] is string logID)
		{
			Transaction.LogID = logID;
		}
		ipos = 3;
		if (dbParam.Count > ipos && dbParam[ipos] is string logPass)
		{
			Transaction.LogPass = logPass;
		}
		ipos = 4;
		if (dbParam.Count > ipos && dbParam[ipos] is string database)
		{
			Transaction.Database = database;
		}
		ipos = 5;
		if (dbParam.Count > ipos && dbParam[ipos] is string userID)
		{
			Transaction.UserID = userID;
		}
		ipos = 6;
		if (dbParam.Count > ipos && dbParam[ipos] is string dbPass)
		{
			Transaction.DBPass = dbPass;
		}
		ipos = 7;
		if (dbParam.Count > ipos && dbParam[ipos] is string dbParmString)
		{
			Transaction.DBParmString = dbParmString;
		}
		ipos = 8;
		// Only a boolean value is taken for AutoCommit, unlike the string entries around it.
		if (dbParam.Count > ipos && dbParam[ipos] is bool autoCommit)
		{
			Transaction.AutoCommit = autoCommit;
		}
		ipos = 9;
		if (dbParam.Count > ipos && dbParam[ipos] is string @lock)
		{
			Transaction.Lock = @lock;
		}
	}
	#endregion

	/// <summary>
	/// The transaction settings come as a JSON array of positional values in Params, in their secure
	/// form.
	/// </summary>
	internal void DescryptDbParam(string protocolVersion)
	{
		// Empty or whitespace Params leaves Transaction as it was.
		if (string.IsNullOrWhiteSpace(_params))
		{
			return;
		}
		// JsonSerializer throws if the decoded text is not valid JSON.
		var values = ArgumentArrayConverter.Normalize(System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(ProtocolText.Descrypt(_params, protocolVersion)));
		// If the normalized value is not an IList<object>, null is passed on and Transaction is
		// left unchanged.
		DescryptDbParam((values as IList<object>)?.Cast<dynamic?>().ToList());
	}
}
