/*
 * Maps cache names to connection settings in a concurrent dictionary whose keys match ignoring
 * case, so "Main" and "main" are one entry.
 */
using System.Collections.Concurrent;

namespace PowerServer.Core;

/// <summary>
/// ä¸?ConnectionOptions å…±åŒä½¿ç”¨çš„åº”ç”¨é…ç½®ä½“ç³»ï¼Œè¿™é‡Œçš?key = CacheGroup å¯¹åº”çš„å€¼ï¼Œvalue è¡¨ç¤ºè¿æ¥é…ç½®ã€?
/// </summary>
public class ConnectionGroupOptions : ConcurrentDictionary<string, ConnectionConfiguration>
{
	public ConnectionGroupOptions() : base(StringComparer.OrdinalIgnoreCase)
	{
	}
}
