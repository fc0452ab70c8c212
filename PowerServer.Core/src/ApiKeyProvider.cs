using System.Threading;
using System.Threading.Tasks;
using PowerServer.Shared;

/// <summary>
/// The server identifies itself by the licence key of its settings; without one it cannot.
/// </summary>
[Injection(typeof(IPowerServerIdentityProvider))]
internal sealed class ApiKeyProvider : IPowerServerIdentityProvider
{
    private readonly ISettingsWriter _settings;

    public ApiKeyProvider(ISettingsWriter settings)
    {
        _settings = settings;
    }

    public Task<SessionHolder> SetApiKeyAsync(CancellationToken cancellationToken)
    {
        var result = new SessionHolder();
        if (string.IsNullOrWhiteSpace(_settings.LicenseKey()))
        {
            var notice = new LicenseNotice(RequestKind.LicenseInvalid);
            notice.SetMessage(Messages.LicenseInvalidMessage());
            result.Set(false);
            result.Set(notice);
        }
        return Task.FromResult(result);
    }
}
