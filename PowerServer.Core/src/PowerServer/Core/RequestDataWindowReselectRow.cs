/*
 * A request to reselect a row, where Type defaults to 2. When Content is assigned, its syntax is
 * decrypted at once using the Version held at that moment. The log entry takes a snapshot of the
 * data object, the transaction id, and the syntax and SQL, each truncated to 100 characters.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestDataWindowReselectRow : RequestDwMainData
{
	private RequestDataWindowReselectRowParameters? _objContent;
	private int m_ntype = 2;

	public RequestDataWindowReselectRow() { }


	protected override Object GetLogInfoEntry() => new ReselectRowLogEntry(this);

	[JsonPropertyName("type")]
	public override int Type 
	{ 
		get => m_ntype;
		set
		{
			m_ntype = value;
		}
	}

	[JsonPropertyName("content")]
	public RequestDataWindowReselectRowParameters? Content
	{ get => _objContent; set
		{
			_objContent = value;
			// Runs on every assignment, including during deserialization, so the decrypted
			// DWSyntax and Sql are ready as soon as Content is set.
			_objContent?.DescryptSyntax(Version);
		}
	}

	/// <summary>
	/// Its fields are filled only in the constructor, so later changes to the request do not show
	/// up in an entry that already exists.
	/// </summary>
	private sealed class ReselectRowLogEntry : RequestHeader
	{
		private readonly string? _dw, _sql, _dataObject, _transactionId;
		public ReselectRowLogEntry(RequestDataWindowReselectRow dataObject) : base(dataObject)
		{
			_dataObject = dataObject.Content?.DataObject;
			_transactionId = dataObject.Transaction?.TransactionId?.ToString();
			_dw = StringTruncator.Truncate(dataObject.Content?.DWSyntax, 100);
			_sql = StringTruncator.Truncate(dataObject.Content?.Sql, 100);
		}

		/// <summary>
		/// The order values place DataObject (20) first, then SqlSyntax (21), DwSyntax (22) and
		/// TransactionId (24).
		/// </summary>
		[JsonPropertyOrder(21)]
		public string? SqlSyntax => _sql;

		[JsonPropertyOrder(22)]
		public string? DwSyntax => _dw;

		[JsonPropertyOrder(20)]
		public string? DataObject => _dataObject;

		[JsonPropertyOrder(24)]
		public string? TransactionId => _transactionId;
	}
}
