using RalmeLia.Data;

namespace PowerServer.Core;

/// <summary>
/// æ ‡è®°äº?DataProvider ç»§æ‰¿ç±»çš„ç‰¹æ€§ã€‚å½“æ•°æ®åº“è¿æ¥éœ€è¦æ–°çš„ DataProvider æ—¶ï¼Œä»ç›®å‰å·²å£°æ˜çš?DataProvider ä¸­å¯¹æ¯”ç­›é€?
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class DataProviderAttribute : Attribute
{
	private readonly DatabaseType _databaseType;

	private bool _isOdbc = false;

	/// <summary>
	/// IsOdbc is set as a named argument and defaults to false. Because AllowMultiple is false,
	/// serving both ODBC and native connections needs two provider classes.
	/// </summary>
	public DataProviderAttribute(DatabaseType databaseType)
	{
		_databaseType = databaseType;
	}

	/// <summary>
	/// æ ‡è®°ç”¨äºåˆ›å»ºè¯¥æ•°æ®åº“ç±»å‹çš„ DataProvider
	/// </summary>
	public DatabaseType DatabaseType => _databaseType;

	/// <summary>
	/// è¡¨ç¤ºè¿æ¥çš„æ•°æ®åº“æ˜¯å¦ä¸?ODBC è¿æ¥
	/// </summary>
	public bool IsOdbc { get => _isOdbc; set => _isOdbc = value; }
}
