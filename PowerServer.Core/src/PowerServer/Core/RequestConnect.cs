/*
 * Connect request whose type code defaults to 7. Assigning Content immediately decodes the
 * operation's Params into its Transaction, using this request's Version. The decoded values
 * therefore depend on Version already being set at that moment. During JSON deserialization,
 * setters run in the order properties appear in the payload. Its log entry records cache and
 * transaction details but not the decoded credentials.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestConnect : RequestMainData
{
	private RequestConnectOperation? _content;
	private int _type = 7;

	#region Constructors
	public RequestConnect()
	{ }
	#endregion

	#region Public properties

	[JsonPropertyName("type")]
	public override int Type { get => _type; set => _type = value; }

	[JsonPropertyName("content")]
	public RequestConnectOperation? Content
	{
		get => _content;
		set
		{
			_content = value;
			if (_content != null)
			{
				// Uses the string overload, which decodes Params according to the protocol
				// version.
				_content.DescryptDbParam(Version);
			}
		}
	}

	protected override object? GetLogInfoEntry() => new RequestConnectLogInfo(this);

	/// <summary>
	/// Snapshot of connect details taken when the entry is built; each null-conditional chain
	/// leaves a field null when Content or its Transaction is absent. LogID, LogPass, UserID and
	/// DBPass are not copied.
	/// </summary>
	private sealed class RequestConnectLogInfo : RequestHeader
	{
		private readonly string? cacheName;
		private readonly string? cacheGroup;
		private readonly string? transactionName;
		private readonly string? @lock;
		private readonly bool? autoCommit;
		private readonly int? sqlNRows;
		private readonly int? sqlCode;
		private readonly int? sqlDbCode;
		private readonly string? sqlErrText;
		private readonly string? sqlReturnData;

		public RequestConnectLogInfo(RequestConnect request) : base(request)
		{
			cacheName = request.Content?.CacheName;
			cacheGroup = request.Content?.CacheGroup;
			transactionName = request.Content?.TransactionName;
			@lock = request.Content?.Transaction?.Lock;
			autoCommit = request.Content?.Transaction?.AutoCommit;
			sqlNRows = request.Content?.Transaction?.SQLNRows;
			sqlCode = request.Content?.Transaction?.SQLCode;
			sqlDbCode = request.Content?.Transaction?.SQLDBCode;
			sqlErrText = request.Content?.Transaction?.SQLErrText;
			sqlReturnData = request.Content?.Transaction?.SQLReturnData;
		}

		/// <summary>
		/// Orders 61–63 and 73–79 fix where these fields appear in serialized log output.
		/// </summary>
		[JsonPropertyOrder(61)]
		public string? CacheName => cacheName;

		[JsonPropertyOrder(62)]
		public string? CacheGroup => cacheGroup;

		[JsonPropertyOrder(63)]
		public string? TransactionName => transactionName;

		[JsonPropertyOrder(73)]
		public string? Lock => @lock;

		[JsonPropertyOrder(74)]
		public bool? AutoCommit => autoCommit;

		[JsonPropertyOrder(75)]
		public int? SqlNRows => sqlNRows;

		[JsonPropertyOrder(76)]
		public int? SqlCode => sqlCode;

		[JsonPropertyOrder(77)]
		public int? SqlDbCode => sqlDbCode;

		[JsonPropertyOrder(78)]
		public string? SqlErrText => sqlErrText;

		[JsonPropertyOrder(79)]
		public string? SqlReturnData => sqlReturnData;
	}
	#endregion
}
