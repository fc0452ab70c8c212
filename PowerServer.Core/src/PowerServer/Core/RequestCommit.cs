/*
 * Commit request whose type code defaults to 9; its log entry is the request header plus the
 * transaction id.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestCommit : RequestESqlMainData
{
	private int _type = 9;

	#region Constructors
	public RequestCommit()
	{ }
	#endregion

	#region Public properties

	[JsonPropertyName("type")]
	public int Type { get => _type; set => _type = value; }

	protected override object? GetLogInfoEntry() => new RequestCommitLogInfo(this);

	private sealed class RequestCommitLogInfo : RequestHeader
	{
		private readonly string? transactionId;

		public RequestCommitLogInfo(RequestCommit request) : base(request)
		{
			// Null when the request carries no transaction.
			transactionId = request.Transaction?.TransactionId;
		}

		/// <summary>
		/// Order 90 fixes where the id appears in serialized log output.
		/// </summary>
		[JsonPropertyOrder(90)]
		public string? TransactionId => transactionId;
	}
	#endregion
}
