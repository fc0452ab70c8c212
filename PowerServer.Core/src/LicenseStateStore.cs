using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using PowerServer.Shared;

/// <summary>
/// Keeps the licence the licence server last confirmed, by licence key, for the time the server
/// may run on while the licence server is out of reach.
/// </summary>
[Injection(typeof(ILicenseStore))]
internal sealed class LicenseStateStore : ILicenseStore
{
    private readonly ConcurrentDictionary<string, LicenseState> _states = new ConcurrentDictionary<string, LicenseState>();
    private readonly ISettingsWriter _settings;

    public LicenseStateStore(ISettingsWriter settings)
    {
        _settings = settings;
    }

    /// <summary>
    /// Null when the licence server never confirmed this licence.
    /// </summary>
    public Task<LicenseState> GetStateAsync(string licenseKey)
    {
        return Task.FromResult(licenseKey is not null && _states.TryGetValue(licenseKey, out var state) ? state : null);
    }

    /// <summary>
    /// Keeps the licence the settings hold now, confirmed online at this moment.
    /// </summary>
    public Task RefreshAsync(string licenseKey, CancellationToken cancellationToken)
    {
        var license = _settings.GetLicense();
        _states[licenseKey ?? string.Empty] = new LicenseState
        {
            LicenseKey = licenseKey,
            LicenseType = license.Type,
            StartDate = license.StartDate,
            ExpireDate = license.ExpireDate,
            SupportStartDate = license.SupportStartDate,
            SupportExpireDate = license.SupportExpireDate,
            LicenseGracePeriodDay = license.LicenseGracePeriodDay,
            OfflineStartingGracePeriodDays = _settings.LicenseOptions().OfflineStartingGracePeriodDays,
            LastOnlineTime = UnixTimeConverter.Now(),
            IsUsable = license.IsUsable,
        };
        return Task.CompletedTask;
    }

    /// <summary>
    /// A licence whose status is no longer normal is kept as unusable.
    /// </summary>
    public Task SaveAsync(LicenseStatus status, CancellationToken cancellationToken)
    {
        if (_states.TryGetValue(_settings.GetLicenseKey() ?? string.Empty, out var state))
        {
            state.IsUsable = status == LicenseStatus.Normal;
        }
        return Task.CompletedTask;
    }

    public Task<LicenseState> __ned7b547781bdc0249feda465(LicenseInfo2 license) => GetStateAsync(_settings.GetLicenseKey());
}
