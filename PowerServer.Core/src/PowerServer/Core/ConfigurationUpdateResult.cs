namespace PowerServer.Core;

/// <summary>
/// é…ç½®æ›´æ–°çš„ç»“æœ
/// </summary>
public class ConfigurationUpdateResult
{
	/// <summary>
	/// A new result reports failure with an empty message until IsSucceeded is set to true.
	/// </summary>
	private bool _IsSucceeded;

	private string _ErrorMessage = string.Empty;

	/// <summary>
	/// æ˜¯å¦æˆåŠŸ
	/// </summary>
	public bool IsSucceeded { get => _IsSucceeded; set => _IsSucceeded = value; }

	/// <summary>
	/// é”™è¯¯ä¿¡æ¯
	/// </summary>
	public string ErrorMessage { get => _ErrorMessage; set => _ErrorMessage = value; }
}
