using RalmeLia.Data;
using System.Text.Json.Serialization;

namespace PowerServer.Core;

/// <summary>
/// é…ç½®æ¯ä¸€ä¸ªè¿æ¥çš„å±æ€§é…ç½®è¯¦æƒ…ã€‚æ¯ä¸€ä¸ªè¿æ¥é…ç½®ç”±è¿æ¥ç¼“å­˜ã€æ•°æ®åº“ç±»å‹ã€ä¸»æœºåç§°å’Œç«¯å£å·æ ‡è¯†
/// </summary>
public class ConnectionConfiguration : ICloneable<ConnectionConfiguration>
{
	/// <summary>
	/// æ•°æ®åº“è¿æ¥çš„æœ€å°è¿æ¥æ•°çš„é»˜è®¤å€¼ã€‚
	/// </summary>
	public const int DEFAULTMINPOOLSIZE = 0;

	/// <summary>
	/// æ•°æ®åº“è¿æ¥çš„æœ€å¤§è¿æ¥æ•°çš„é»˜è®¤å€¼ã€‚
	/// </summary>
	public const int DEFAULTMAXPOOLSIZE = 100;

	/// <summary>
	/// æ¯æ¬¡è¿æ¥æ‰“å¼€æ•°æ®åº“çš„è¶…æ—¶æ—¶é—´é»˜è®¤å€¼
	/// </summary>
	public const int DEFAULTCONNECTIONTIMEOUT = 15;

	/// <summary>
	/// æ•°æ®åº“å‘½ä»¤è¶…æ—¶æ—¶é—´é»˜è®¤å€¼ã€‚è¯¥é¡¹ç›®æ˜¯å¯¹åº” DataWindow çš„æ€§èƒ½é…ç½®é¡¹ã€‚
	/// </summary>
	public static readonly int DEFAULTCOMMANDTIMEOUT = 30;

	/// <summary>
	/// è¿æ¥ç”Ÿå‘½å‘¨æœŸçš„é»˜è®¤å€¼
	/// </summary>
	public const int DEFAULTCONNECTIONLIFETIME = 0;

	/// <summary>
	/// æ˜¯å¦æ”¯æŒè¿æ¥æ± çš„é…ç½®ï¼Œå¦‚æœæ”¯æŒè¿æ¥æ± æ—¶ï¼Œè¿æ¥è¯¥æ•°æ®åº“çš„æ“ä½œè¯·æ±‚å°†æ›´ä¼˜åŒ–æ›´å‡å°‘å®é™…çš„æ•°æ®åº“è¿æ¥ã€‚
	/// </summary>
	public const bool DEFAULTENABLEPOOLING = true;

	private DatabaseType _ConnectionType;

	private string? _Host;

	/// <summary>
	/// Null means the provider's default port is used.
	/// </summary>
	private int? _Port;

	private string? _OdbcName;

	private string? _OdbcDriver;

	private string? _UserID;

	private string? _Password;

	private string? _Database;

	/// <summary>
	/// These initializers take the DEFAULT constants: pooling on, max pool 100, connect timeout
	/// 15, command timeout 30; min pool size and lifetime start at 0.
	/// </summary>
	private bool _EnablePooling = DEFAULTENABLEPOOLING;

	private int _MinPoolSize;

	private int _MaxPoolSize = DEFAULTMAXPOOLSIZE;

	private int _ConnectionLifetime;

	private int _ConnectionTimeout = DEFAULTCONNECTIONTIMEOUT;

	private int _CommandTimeout = DEFAULTCOMMANDTIMEOUT;

	private string _OtherOptions = string.Empty;

	private string? _SecurityOptions;

	private bool _DynamicConnection;

	/// <summary>
	/// æ•°æ®åº“çš„ç±»å‹
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter))]
	public DatabaseType ConnectionType { get => _ConnectionType; set => _ConnectionType = value; }

	/// <summary>
	/// ä¸»æœºåï¼Œæ˜¯å½“å‰è¦è¿æ¥çš„æ•°æ®åº“ç•™å
	/// </summary>
	public string? Host { get => _Host; set => _Host = value; }

	/// <summary>
	/// ç«¯å£å·ã€‚å…è®¸ä¸ºç©ºä»¥è¡¨ç¤ºä½¿ç”¨é»˜è®¤çš„ç«¯å£å·
	/// </summary>
	public int? Port { get => _Port; set => _Port = value; }

	/// <summary>
	/// å½“å‰çš„è¿æ¥ä¸?odbc è¿æ¥æ—¶åˆ»è®¾ç½®  ODBC å¯¹åº”çš„ odbc æ•°æ®æºæ—¶åç§°
	/// </summary>
	public string? OdbcName { get => _OdbcName; set => _OdbcName = value; }

	/// <summary>
	/// ODBCçš„é©±åŠ¨åç§°
	/// </summary>
	public string? OdbcDriver { get => _OdbcDriver; set => _OdbcDriver = value; }

	/// <summary>
	/// ç”¨äºè¿æ¥æ•°æ®åº“çš„ç”¨æˆ·å?
	/// </summary>
	public string? UserID { get => _UserID; set => _UserID = value; }

	/// <summary>
	/// ç”¨äºè¿æ¥æ•°æ®åº“çš„å¯†ç 
	/// </summary>
	public string? Password { get => _Password; set => _Password = value; }

	/// <summary>
	/// ç”¨äºè¿æ¥çš„æ•°æ®åº“åç§°
	/// </summary>
	public string? Database { get => _Database; set => _Database = value; }

	/// <summary>
	/// æ˜¯å¦å…è®¸å¯ç”¨è¿æ¥æ± ï¼Œé»˜è®¤å€¼ä¸º true
	/// </summary>
	public bool EnablePooling { get => _EnablePooling; set => _EnablePooling = value; }

	public int MinPoolSize { get => _MinPoolSize; set => _MinPoolSize = value; }

	public int MaxPoolSize { get => _MaxPoolSize; set => _MaxPoolSize = value; }

	public int ConnectionLifetime { get => _ConnectionLifetime; set => _ConnectionLifetime = value; }

	public int ConnectionTimeout { get => _ConnectionTimeout; set => _ConnectionTimeout = value; }

	public int CommandTimeout { get => _CommandTimeout; set => _CommandTimeout = value; }

	/// <summary>
	/// é™„åŠ çš„æ•°æ®åº“è¿æ¥å±æ€?
	/// </summary>
	public string OtherOptions { get => _OtherOptions; set => _OtherOptions = value; }

	/// <summary>
	/// å®‰å…¨é€‰é¡¹ã€‚åœ?oledb ä¸­ä¸ºæ•°æ®åº“è¿æ¥çš„å±æ€§å­—ç¬¦ä¸²ï¼Œå¯¹åº” DataWindow.ini é…ç½®é¡¹ä¸?SecurityOptionsã€‚
	/// </summary>
	public string? SecurityOptions { get => _SecurityOptions; set => _SecurityOptions = value; }

	/// <summary>
	/// æ˜¯å¦ä¸ºåŠ¨æ€æ•°æ®åº“è¿æ¥
	/// </summary>
	public bool DynamicConnection { get => _DynamicConnection; set => _DynamicConnection = value; }

	/// <summary>
	/// Copies every property; all are strings, ints, bools or an enum, so the copy shares no
	/// mutable state with the source. A new property must be added here or clones silently lose it.
	/// </summary>
	public ConnectionConfiguration Clone()
	{
		return new ConnectionConfiguration
		{
			ConnectionType = ConnectionType,
			Host = Host,
			Port = Port,
			OdbcName = OdbcName,
			OdbcDriver = OdbcDriver,
			UserID = UserID,
			Password = Password,
			Database = Database,

			EnablePooling = EnablePooling,
			MinPoolSize = MinPoolSize,
			MaxPoolSize = MaxPoolSize,
			ConnectionLifetime = ConnectionLifetime,
			ConnectionTimeout = ConnectionTimeout,
			CommandTimeout = CommandTimeout,
			OtherOptions = OtherOptions,

			SecurityOptions = SecurityOptions,
			DynamicConnection = DynamicConnection
		};
	}
}
