namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// All configuratons for PowerServerOptions.
/// </summary>
public class PowerServerOptions
{
    /// <summary>
    /// The position in configuration file key.
    /// </summary>
    public const string Position = "PowerServer";

    /// <summary>
    /// Use authentication or not.
    /// </summary>
    public bool EnableAuthentication { set; get; } = false;

    /// <summary>
    /// LicenseKey
    /// </summary>
    public string LicenseKey { get; set; } = string.Empty;

    /// <summary>
    /// LicenseCode
    /// </summary>
    public string LicenseCode { get; set; } = string.Empty;

    /// <summary>
    /// Encrypt sensitive data or not.
    /// </summary>
    public bool EncryptedSensitiveData { get; set; }

    /// <summary>
    /// Assembly names of survice models.
    /// </summary>
    public string[] AppModelsAssemblyNames { get; set; } = ["AppModels.dll"];

    /// <summary>
    /// Options about Proxy.
    /// </summary>
    public ProxyOptions ProxyOptions { get; set; } = new ProxyOptions();

    /// <summary>
    /// Options about Email.
    /// </summary>
    public EmailOptions EmailOptions { get; set; } = new EmailOptions();

    /// <summary>
    /// Options about Log.
    /// </summary>
    public LoggingOptions LoggingOptions { get; set; } = new LoggingOptions();

    /// <summary>
    /// Options about Statistics.
    /// </summary>
    public StatisticsOptions StatisticsOptions { get; set; } = new StatisticsOptions();
}

/// <summary>
/// Email options.
/// </summary>
public class EmailOptions
{
    /// <summary>
    /// Server address of SMTP.
    /// </summary>
    public string SmtpServerAddress { get; set; } = string.Empty;

    /// <summary>
    /// User SSL to connect to server or not.
    /// </summary>
    public bool SmtpServerSsl { get; set; }

    /// <summary>
    /// Server port of SMTP.
    /// </summary>
    public ushort SmtpServerPort { get; set; } = 25;

    /// <summary>
    /// Account of sender.
    /// </summary>
    public string SenderAccount { get; set; } = string.Empty;

    /// <summary>
    /// Password of sender.
    /// </summary>
    public string SenderPassword { get; set; } = string.Empty;

    /// <summary>
    /// Display name of sender.
    /// </summary>
    public string SenderDisplayName { get; set; } = string.Empty;

    /// <summary>
    /// Recipients.
    /// </summary>
    public string[] Recipients { get; set; } = Array.Empty<string>();
}

/// <summary>
/// Proxy options.
/// </summary>
public class ProxyOptions
{
    /// <summary>
    /// Empty strings, not null, are the defaults for the proxy fields.
    /// </summary>
    public string Server { get; set; } = string.Empty;

    public string Username { get; set; } = string.Empty;

    public string Password { get; set; } = string.Empty;
}

/// <summary>
/// All logging switches are off by default.
/// </summary>
public class LoggingOptions
{
    public bool EnableSqlLog { get; set; }

    public bool EnableSessionLog { get; set; }

    public bool EnableTransactionLog { get; set; }
}

/// <summary>
/// The Count... values set how many detail entries of each kind are kept. Failed requests have no
/// count of their own here.
/// </summary>
public class StatisticsOptions
{
    public bool TrackRequestDetails { get; set; }

    public int CountOfRequestDetailsToKeep { get; set; } = 1000;

    public bool TrackFailedRequestDetails { get; set; }

    public bool TrackTransactionDetails { get; set; }

    public int CountOfTransactionDetailsToKeep { get; set; } = 500;

    public bool TrackFailedTransactionDetails { get; set; }

    public int CountOfFailedTransactionDetailsToKeep { get; set; } = 100;
}
