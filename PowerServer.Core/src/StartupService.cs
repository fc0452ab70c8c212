using PowerServer.Core;
using PowerServer.Shared;

/// <summary>
/// The server is transient until its start, the licence check included, has completed.
/// </summary>
[Injection(typeof(IStartupService))]
internal sealed class StartupService : IStartupService
{
    private readonly ISettingsWriter _settings;

    public StartupService(ISettingsWriter settings)
    {
        _settings = settings;
    }

    public bool IsTransient => _settings.GetStartupStatus() != StartupStatus.Started;
}
