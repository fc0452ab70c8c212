using PowerServer.Shared;

[Injection(typeof(IUsageStatistics))]
internal sealed class LicenseStatusWatcher : IUsageStatistics
{
    private readonly ISettingsWriter _settingsWriter;

    public LicenseStatusWatcher(ISettingsWriter settingsWriter)
    {
        _settingsWriter = settingsWriter;
    }
}
