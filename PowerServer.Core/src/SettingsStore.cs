using System;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Options;
using PowerServer.Core;
using PowerServer.Shared;

/// <summary>
/// The server's own state: its instance, the licence it last received and how the licence and
/// health checks went. A new server starts unlicensed and unhealthy until the checks say otherwise.
/// </summary>
[Injection(typeof(ISettingsWriter))]
internal sealed class SettingsStore : ISettingsWriter
{
    private readonly IOptionsMonitor<PowerServerOptions> _options;
    /// <summary>
    /// Taken once, in local time, when the store is built.
    /// </summary>
    private readonly DateTime _startTime = DateTime.Now;
    private string _name = string.Empty;
    private string _title = string.Empty;
    private string _description = string.Empty;
    private string _owner = string.Empty;
    private string _region = string.Empty;
    private string _prefix = string.Empty;
    private string _text = string.Empty;
    private DateTime _buildTime;
    private LicenseInfo2 _license = new LicenseInfo2();
    private RuntimeSettings _runtimeSettings = new RuntimeSettings();
    private ConnectionSettings2 _connectionSettings = new ConnectionSettings2();
    private SourceKey _source = new SourceKey(string.Empty);
    private TaggedValue _taggedValue = new TaggedValue();
    private ConnectionState2 _connectionState = new ConnectionState2();
    private StartupStatus _startupStatus = StartupStatus.Starting;
    private LicenseStatus _licenseStatus = LicenseStatus.Invalid;
    private HealthStatus _healthStatus = HealthStatus.Unhealthy;
    private long _sessionCount;
    private long _sessionDelta;
    private long _offlineSince;

    public SettingsStore(IOptionsMonitor<PowerServerOptions> options)
    {
        _options = options;
    }

    public void Set(string value) => _text = value;

    public void Adjust(string value) => _text = value;

    /// <summary>
    /// Set(string) and Adjust(string) both replace the text; only this overload adds to it.
    /// </summary>
    public void Append(string value) => _text += value;

    public string Name() => _name;

    public void Name(string value) => _name = value;

    public string Title() => _title;

    public void Title(string value) => _title = value;

    public string Description() => _description;

    public void Description(string value) => _description = value;

    public string Owner() => _owner;

    public void Owner(string value) => _owner = value;

    public string Region() => _region;

    public void Region(string value) => _region = value;

    public void Set(DateTime value) => _buildTime = value;

    /// <summary>
    /// Null becomes an empty licence, so GetLicense, Get and License never return null.
    /// </summary>
    public void Set(LicenseInfo2 value) => _license = value ?? new LicenseInfo2();

    /// <summary>
    /// The licence server keeps the address it was reached at.
    /// </summary>
    public void Set(RuntimeSettings value)
    {
        // The old address is read before the swap, so new settings with a blank address keep it;
        // for example, a previous address with an incoming whitespace one keeps the previous
        // address.
        var address = _runtimeSettings.LicenseServerAddress;
        _runtimeSettings = value ?? new RuntimeSettings();
        if (string.IsNullOrWhiteSpace(_runtimeSettings.LicenseServerAddress))
        {
            _runtimeSettings.LicenseServerAddress = address;
        }
    }

    /// <summary>
    /// No null fallback here, unlike the licence and runtime settings.
    /// </summary>
    public void Set(ConnectionSettings2 value) => _connectionSettings = value;

    public void Set(SourceKey value)
    {
        _source = value;
        // A key built from an error has an empty key, so it only records the error and leaves the
        // address as it was.
        if (!string.IsNullOrWhiteSpace(value.Key()))
        {
            // This writes into the current runtime settings, and a later Set(RuntimeSettings) with
            // a blank address keeps it.
            _runtimeSettings.LicenseServerAddress = value.Key();
        }
    }

    public void Set(TaggedValue value) => _taggedValue = value;

    public void Set(ConnectionState2 value) => _connectionState = value;

    public void Set(StartupStatus value) => _startupStatus = value;

    public void Set(LicenseStatus value) => _licenseStatus = value;

    public void Set(HealthStatus value) => _healthStatus = value;

    public string Prefix() => _prefix;

    public void Prefix(string value) => _prefix = value;

    /// <summary>
    /// The session count the licence server last reported, and its change.
    /// </summary>
    public void Set(long value) => _sessionCount = value;

    /// <summary>
    /// Both overloads replace the stored value; Append(long) does not add to it.
    /// </summary>
    public void Adjust(long value) => _sessionDelta = value;

    public void Append(long value) => _offlineSince = value;

    public LicenseInfo2 GetLicense() => _license;

    public LicenseInfo2 Get() => _license;

    public LicenseInfo2 License() => _license;

    public LicenseStatus GetLicenseStatus() => _licenseStatus;

    /// <summary>
    /// CreateSessionAsync refuses sessions for any non-zero result here.
    /// </summary>
    public int GetActivationState() => (int)_licenseStatus;

    public StartupStatus GetStartupStatus() => _startupStatus;

    public HealthStatus GetHealthStatus() => _healthStatus;

    public RuntimeSettings LicenseOptions() => _runtimeSettings;

    public SourceKey Source() => _source;

    /// <summary>
    /// Read from the current options on every call, so a reloaded key is seen at once.
    /// </summary>
    public string LicenseKey() => _options.CurrentValue.LicenseKey;

    public string GetLicenseKey() => LicenseKey();

    public string AppSecret() => _options.CurrentValue.LicenseCode;

    /// <summary>
    /// The instance key is the one the bootstrap data gave, kept as the description.
    /// </summary>
    public string InstanceKey() => _description;

    public string GetInstanceKey() => _description;

    public string InstanceName() => _name;

    public string GetInstanceName() => _name;

    /// <summary>
    /// The machine name, not the instance name set through Name(string).
    /// </summary>
    public string GetHostName() => Environment.MachineName;

    public DateTime GetStartTime() => _startTime;

    public long GetOfflineSince() => _offlineSince;

    public long GetSessionCount() => _sessionCount;

    public DateTime GetBuildTime() => _buildTime;
}
