/*
 * Holds one database connection's settings as plain properties, and Clone produces a
 * property-by-property copy. Strings start empty rather than null, except Provider. IsNullableType
 * starts true, while the other flags start false and CommandTimeout starts at 0.
 */
namespace PowerServer.Core;

/// <summary>
/// æ¯ä¸ªæ•°æ®åº“è¿æ¥æ¨¡å‹
/// </summary>
public class ConnectionModel: ICloneable<ConnectionModel>
{
	private string _Type = string.Empty;

	private string _CacheName = string.Empty;

	private string _ConnectionString = string.Empty;

	private bool _DelimitIdentifier;

	private int _CommandTimeout;

	private string _DataSource = string.Empty;
	
	private string _OuterJoinSyntax = string.Empty;

	/// <summary>
	/// Unlike the other flags this one defaults to true, so a model built without setting it
	/// reports nullable types.
	/// </summary>
	private bool _IsNullableType = true;

	private bool _DynamicDBConnection;

	private string _SummaryInfo = string.Empty;

	/// <summary>
	/// Provider is the only member that may be null on a fresh instance; callers reading it must
	/// allow for that.
	/// </summary>
	private string? _Provider;

	/// <summary>
	/// æ•°æ®åº“è¿æ¥çš„ç±»å?
	/// </summary>
	public string Type { get => _Type; set => _Type = value; }

	/// <summary>
	/// è¿æ¥çš„ç¼“å­˜åç§?
	/// </summary>
	public string CacheName { get => _CacheName; set => _CacheName = value; }

	/// <summary>
	/// è¿æ¥çš„æ•°æ®åº“å­—ç¬¦ä¸?
	/// </summary>
	public string ConnectionString { get => _ConnectionString; set => _ConnectionString = value; }

	/// <summary>
	/// æ˜¯å¦ä½¿ç”¨å®šç•Œç¬¦åŒ…å›´å­—æ®?
	/// </summary>
	public bool DelimitIdentifier { get => _DelimitIdentifier; set => _DelimitIdentifier = value; }

	/// <summary>
	/// æ‰§è¡Œå‘½ä»¤çš„è¶…æ—¶æ—¶é—?
	/// </summary>
	public int CommandTimeout { get => _CommandTimeout; set => _CommandTimeout = value; }

	/// <summary>
	/// æ•°æ®åº“çš„æ•°æ®æº
	/// </summary>
	public string DataSource { get => _DataSource; set => _DataSource = value; }

	public string OuterJoinSyntax { get => _OuterJoinSyntax; set => _OuterJoinSyntax = value; }

	public bool IsNullableType { get => _IsNullableType; set => _IsNullableType = value; }

	public bool DynamicDBConnection { get => _DynamicDBConnection; set => _DynamicDBConnection = value; }

	/// <summary>
	/// è¿æ¥çš„æ‘˜è¦ä¿¡æ?
	/// </summary>
	public string SummaryInfo { get => _SummaryInfo; set => _SummaryInfo = value; }

	public string? Provider { get => _Provider; set => _Provider = value; }

	/// <summary>
	/// Every member is a string, bool or int, so the copy shares no mutable state with the
	/// original.
	/// </summary>
	public ConnectionModel Clone()
	{
		// All eleven properties are copied here. A property added to the class must also be added
		// to this initializer, or clones will silently reset it to its default.
		return new ConnectionModel
		{
			Type = Type,
			CacheName = CacheName,
			ConnectionString = ConnectionString,
			DelimitIdentifier = DelimitIdentifier,
			CommandTimeout = CommandTimeout,
			DataSource = DataSource,
			OuterJoinSyntax = OuterJoinSyntax,
			IsNullableType = IsNullableType,
			SummaryInfo = SummaryInfo,
			DynamicDBConnection = DynamicDBConnection,
			Provider= Provider,
		};
	}
}
