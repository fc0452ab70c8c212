/*
 * Server-wide settings: license key and code, switches for authentication, sensitive-data
 * encryption and HMAC authentication, and nested proxy, email, logging and statistics options.
 */
namespace PowerServer.Core;

public class PowerServerOptions
{
	/// <summary>
	/// Name of the configuration section these settings are meant to come from.
	/// </summary>
	public const string Position = "PowerServer";

	/// <summary>
	/// License strings start empty rather than null, so readers need not null-check them.
	/// </summary>
	private string _licenseKey = string.Empty;
	public string LicenseKey { get => _licenseKey; set => _licenseKey = value; }

	private string _licenseCode = string.Empty;
	public string LicenseCode { get => _licenseCode; set => _licenseCode = value; }

	private bool _enableAuthentication;
	public bool EnableAuthentication { get => _enableAuthentication; set => _enableAuthentication = value; }

	private bool _encryptedSensitiveData;
	public bool EncryptedSensitiveData { get => _encryptedSensitiveData; set => _encryptedSensitiveData = value; }

	private bool _enableHMACAuthentication;
	public bool EnableHMACAuthentication { get => _enableHMACAuthentication; set => _enableHMACAuthentication = value; }

	/// <summary>
	/// Nested option objects are created up front, so reading one never yields null unless a setter
	/// assigns null.
	/// </summary>
	private ProxyOptions _proxyOptions = new();
	public ProxyOptions ProxyOptions { get => _proxyOptions; set => _proxyOptions = value; }
	
	private EmailOptions _emailOptions = new();
	public EmailOptions EmailOptions { get => _emailOptions; set => _emailOptions = value; }

	private LoggingOptions _loggingOptions = new();
	public LoggingOptions LoggingOptions { get => _loggingOptions; set => _loggingOptions = value; }

	private StatisticsOptions _statisticsOptions = new();
	public StatisticsOptions StatisticsOptions { get => _statisticsOptions; set => _statisticsOptions = value; }
}
