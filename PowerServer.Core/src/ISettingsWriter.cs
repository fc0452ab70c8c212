using System;

using Microsoft.Extensions.Diagnostics.HealthChecks;

using PowerServer.Core;

/// <summary>
/// Most members pair a getter with a setter of the same name; Set, Adjust and Append take both
/// string and long values.
/// </summary>
internal interface ISettingsWriter
{
    void Set(string value);

    void Adjust(string value);

    void Append(string value);

    string Name();

    void Name(string value);

    string Title();

    void Title(string value);

    string Description();

    void Description(string value);

    string Owner();

    void Owner(string value);

    string Region();

    void Region(string value);

    /// <summary>
    /// Set is overloaded for each settings and status type.
    /// </summary>
    void Set(DateTime value);

    void Set(LicenseInfo2 value);

    void Set(RuntimeSettings value);

    void Set(ConnectionSettings2 value);

    void Set(SourceKey value);

    void Set(TaggedValue value);

    void Set(ConnectionState2 value);

    void Set(StartupStatus value);

    void Set(LicenseStatus value);

    void Set(HealthStatus value);

    string Prefix();

    void Prefix(string value);

    /// <summary>
    /// Long overloads mirror the string Set, Adjust and Append.
    /// </summary>
    void Set(long value);

    void Adjust(long value);

    void Append(long value);

    /// <summary>
    /// The licence as last received; Get and License read the same one.
    /// </summary>
    LicenseInfo2 GetLicense();

    LicenseInfo2 Get();

    LicenseInfo2 License();

    LicenseStatus GetLicenseStatus();

    /// <summary>
    /// 0 while the licence status is Normal; any other status blocks new sessions.
    /// </summary>
    int GetActivationState();

    StartupStatus GetStartupStatus();

    HealthStatus GetHealthStatus();

    RuntimeSettings LicenseOptions();

    SourceKey Source();

    string LicenseKey();

    string GetLicenseKey();

    string AppSecret();

    string InstanceKey();

    string GetInstanceKey();

    string InstanceName();

    string GetInstanceName();

    string GetHostName();

    DateTime GetStartTime();

    /// <summary>
    /// When the licence server was last found offline, as a Unix time; 0 while it is online.
    /// </summary>
    long GetOfflineSince();

    /// <summary>
    /// The sessions the licence server counted last, and when this server was built.
    /// </summary>
    long GetSessionCount();

    DateTime GetBuildTime();
}
