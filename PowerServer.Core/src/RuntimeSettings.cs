/// <summary>
/// Plain settings holder; every interval and grace value defaults to zero except the reminder flag.
/// </summary>
internal sealed class RuntimeSettings
{
    public int HeartbeatIntervalSecond { get; set; }

    public int SynchronIntervalSecond { get; set; }

    public int StatisticsIntervalSecond { get; set; }

    public int SessionGracePercent { get; set; }

    public int LicenseGracePeriodDay { get; set; }

    public int ClientOfflineGracePeriodHour { get; set; }

    /// <summary>
    /// Grace-period reminders are on unless configuration turns them off.
    /// </summary>
    public bool EnabledGracePeriodReminder { get; set; } = true;
    public int OfflineStartingGracePeriodDays { get; set; }

    /// <summary>
    /// The licence server the server last reached, and the environment it reports itself in.
    /// </summary>
    public string LicenseServerAddress { get; set; } = string.Empty;

    public string Environment { get; set; } = string.Empty;

    public string ServerAddress() => LicenseServerAddress;

    public string InstanceEnvironment() => Environment;

    public string IdentityServer { get; set; } = string.Empty;

    /// <summary>
    /// The identity server the licence server's tokens come from; its own address when it names none.
    /// </summary>
    public string IdentityServerAddress() => string.IsNullOrWhiteSpace(IdentityServer) ? LicenseServerAddress : IdentityServer;
}
