/*
 * Carries license details for JSON output: key, edition, watermark, the SessionNumber and
 * SessionUsed counts, validity and support periods, and a usable flag.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class LicenseQueryResult
{
    /// <summary>
    /// JsonPropertyName pins each JSON key to the property's own spelling, so a naming policy such
    /// as camel case does not rename it. JsonPropertyOrder fixes the output order from 1 to 10.
    /// </summary>
    [JsonPropertyOrder(1)]
    [JsonPropertyName("LicenseKey")]
    public string LicenseKey { get; set; } = string.Empty;

    [JsonPropertyOrder(2)]
    [JsonPropertyName("ProductEdition")]
    public string ProductEdition { get; set; } = string.Empty;

    [JsonPropertyOrder(3)]
    [JsonPropertyName("Watermark")]
    public string Watermark { get; set; } = string.Empty;

    [JsonPropertyOrder(4)]
    [JsonPropertyName("SessionNumber")]
    public long SessionNumber { get; set; }

    [JsonPropertyOrder(5)]
    [JsonPropertyName("SessionUsed")]
    public long SessionUsed { get; set; }

    [JsonPropertyOrder(6)]
    [JsonPropertyName("StartTime")]
    public DateTime StartTime { get; set; }

    [JsonPropertyOrder(7)]
    [JsonPropertyName("ExpireTime")]
    public DateTime ExpireTime { get; set; }

    [JsonPropertyOrder(8)]
    [JsonPropertyName("SupportStartTime")]
    public DateTime SupportStartTime { get; set; }

    [JsonPropertyOrder(9)]
    [JsonPropertyName("SupportExpireTime")]
    public DateTime SupportExpireTime { get; set; }

    [JsonPropertyOrder(10)]
    [JsonPropertyName("IsUsable")]
    public bool IsUsable { get; set; }
}
