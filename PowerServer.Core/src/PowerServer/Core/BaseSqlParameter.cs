using System.Text.Json.Serialization;

namespace PowerServer.Core;

/// <summary>
/// Sql å‚æ•°çš„åŸºç±»
/// </summary>
public abstract class BaseSqlParameter
{
	/// <summary>
	/// å‚æ•°çš„ç±»åˆ«
	/// </summary>
	[JsonPropertyName("category")]
	public int Category { get; set; }

	/// <summary>
	/// å‚æ•°çš„åç§°
	/// </summary>
	[JsonPropertyName("name")]
	public string? ParameterName { get; set; }

	/// <summary>
	/// å‚æ•°çš„ç±»å‹
	/// </summary>
	[JsonPropertyName("type")]
	public string? ParameterType { get; set; }

	/// <summary>
	/// å‚æ•°çš„å€¼
	/// </summary>
	[JsonPropertyName("value")]
	public object? ParameterValue { get; set; }
}
