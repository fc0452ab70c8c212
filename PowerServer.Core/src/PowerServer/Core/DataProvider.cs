using RalmeLia.Data;
using System.Reflection;

namespace PowerServer.Core;

/// <summary>
/// A subclass is only chosen if it carries DataProviderAttribute; without it CanCreate always
/// returns false.
/// </summary>
public abstract class DataProvider
{
	/// <summary>
	/// å·¥å‚æ–¹æ³•ã€‚åˆ›å»ºæ–°çš„ DataContext æ¥æ“ä½œæ•°æ®åº“ã€‚
	/// </summary>
	/// <remarks>åˆ›å»ºä¹‹åçš?DataContext éœ€è¦ç”±è°ƒç”¨è€…è´Ÿè´£è¿›è¡Œé”€æ¯?/remarks>
	public abstract DataContext Create(string connectionString);

	/// <summary>
	/// å½“å‰æ•°æ®æä¾›è€…æ˜¯å¦æ”¯æŒåˆ›å»ºæŒ‡å®šé…ç½®çš?DataContext
	/// </summary>
	/// <param name="databaseType">æ•°æ®åº“ç±»å‹</param>
	/// <param name="isOdbc">æ˜¯å¦ä¸?ODBC è¿æ¥</param>
	/// <returns>å¦‚æœæ”¯æŒæ—¶è¿”å›?true</returns>
	public bool CanCreate(DatabaseType databaseType, bool isOdbc)
	{
		// Reads the attribute of the concrete runtime type on every call. Both the database type
		// and the ODBC flag must match.
		var attribute = GetType().GetCustomAttribute<DataProviderAttribute>();

		return attribute is not null && databaseType == attribute.DatabaseType && isOdbc == attribute.IsOdbc;
	}
}
