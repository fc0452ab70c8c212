using PowerServer.Shared;

[Injection(typeof(IUsageStatistics))]
internal sealed class LicenseStatusWatcher : IUsageStatistics
{
    private readonly ISettingsWriter _settingsWriter;

    public LicenseStatusWatcher(ISettingsWriter settingsWriter)
    {
        _settingsWriter = settingsWriter;
    }

    /// <summary>
    /// Usage is accepted while the licence status lets sessions in.
    /// </summary>
    public Task<SessionHolder> SubmitAsync(CancellationToken cancellationToken)
    {
        var result = new SessionHolder();
        result.Set(_settingsWriter.GetActivationState() == 0);
        return Task.FromResult(result);
    }
}
