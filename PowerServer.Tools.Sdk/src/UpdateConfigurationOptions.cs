/*
 * Extends the shared options with configuration-update settings. Flags such as IsUpdateAPIUrl sit
 * beside a same-named value like APIUrl. MaxSPCache defaults to 50, the session and request
 * timeouts to 3600, and the transaction timeout to 120.
 */
namespace PowerServer.Tools.Sdk;

public class UpdateConfigurationOptions : CommonOptions
{
    public bool IsUpdateAPIUrl { get; set; }

    public string APIUrl { get; set; } = string.Empty;

    public bool OverwriteConfig { get; set; }

    public bool IsUpdateDBConfig { get; set; }

    public string DBConfig { get; set; } = string.Empty;

    public bool IsUpdateLicenseCode { get; set; }

    public string LicenseCode { get; set; } = string.Empty;

    public bool IsUpdateDataProvider { get; set; }

    public bool IsUpdateTargetFramework { get; set; }

    public string TargetFramework { get; set; } = string.Empty;

    public bool IsUpdateLicensePsVersion { get; set; }

    public string LicensePsVersion { get; set; } = string.Empty;

    public int MaxSPCache { get; set; } = 50;

    public int SessionTimeout { get; set; } = 3600;

    public int RequestTimeout { get; set; } = 3600;

    public int TransactionTimeout { get; set; } = 120;
}
