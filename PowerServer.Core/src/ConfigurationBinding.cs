/*
 * Builds the session holder used when configuration loads. If the settings writer's licence is not
 * usable, the holder is set to false and carries a licence notice with a title and the licence's
 * own message; otherwise the new holder is returned untouched.
 */
using PowerServer.Shared;

[Injection(typeof(IConfigurationSource))]
internal sealed class ConfigurationBinding : IConfigurationSource
{
    private readonly ISettingsWriter _settingsWriter;

    public ConfigurationBinding(ISettingsWriter settingsWriter)
    {
        _settingsWriter = settingsWriter;
    }

    /// <summary>
    /// A server runs with its configuration only under a usable licence.
    /// </summary>
    public Task<SessionHolder> LoadAsync(CancellationToken cancellationToken)
    {
        var result = new SessionHolder();
        if (!_settingsWriter.GetLicense().IsUsable)
        {
            var notice = new LicenseNotice(RequestKind.LicenseUnusable);
            notice.SetTitle(Messages.LicenseUnusableTitle());
            notice.SetMessage(_settingsWriter.GetLicense().UnusableMessage);
            result.Set(false);
            result.Set(notice);
        }
        return Task.FromResult(result);
    }
}
