/*
 * Holds named environments, each a DBConfigConnectionModel, plus the name of the active one.
 * Environments is a SortedList with case-insensitive keys, so entries enumerate in key order and
 * "Prod" and "prod" name one environment.
 */
using System.Text.Json.Nodes;

namespace PowerServer.Core;

/// <summary>
/// æ•°æ®åº“é…ç½®çš„æ¨¡å‹
/// </summary>
public class DBConfigModel
{
	private string _ActiveEnvironment= string.Empty;

	private SortedList<string, DBConfigConnectionModel> _Environments = new SortedList<string, DBConfigConnectionModel>(StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// è¡¨ç¤ºæ­£åœ¨ä½¿ç”¨çš„ç¯å¢ƒé”®
	/// </summary>
	public string ActiveEnvironment { get => _ActiveEnvironment; set => _ActiveEnvironment = value; }

	/// <summary>
	/// ç¯å¢ƒå­—å…¸âIˆçš„é”®ä¸ºåç§°ï¼Œå€¼ä¸ºè¿æ¥æ¨¡å‹
	/// </summary>
	public SortedList<string, DBConfigConnectionModel> Environments { get => _Environments; set => _Environments = value; }
}
