/*
 * Produces a health status by asking the connectivity client for licence-server status under up to
 * four check names, taken as two primary-then-fallback pairs. If the first pair answers, the
 * answering name is stored as the settings source, and a Healthy answer is further validated
 * against the identity server. Otherwise the second pair is asked, and it can only replace the
 * result with a non-Healthy answer.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Shared;

[Injection(typeof(HealthChecker))]
internal sealed partial class HealthCheckRunner : HealthChecker
{
    private readonly ConnectivityClient _client;
    private readonly ISettingsWriter _settings;

    public HealthCheckRunner(ConnectivityClient client, ISettingsWriter settings)
    {
        _client = client;
        _settings = settings;
    }

    public async Task<ValueHolder<HealthStatus>> CheckHealthAsync(CancellationToken cancellationToken)
    {
        var outcome = this.SelectCheck(HealthStatusReporter.PrimaryKeyName, HealthStatusReporter.SecondaryKeyName, cancellationToken);
        if (outcome.IsSuccess())
        {
            // Stores the answering name as both parts of the source key; the validation below
            // reads the key back from this source, so this must come first.
            _settings.Set(new SourceKey(outcome.Name(), outcome.Name()));
            if (outcome.Result().GetValue() == HealthStatus.Healthy)
                return await _client.ValidateSystemIdentityServerAsync(_settings.Source().Key(), cancellationToken);
            // A successful but non-Healthy answer is returned without identity validation.
            return outcome.Result();
        }

        var check = await this.CheckWithFallbackAsync(HealthStatusReporter.TertiaryKeyName, HealthStatusReporter.QuaternaryKeyName, cancellationToken);
        // Example: second pair Degraded returns Degraded; second pair Healthy or failing returns
        // the first pair's failed result.
        return !check.IsSucceeded() || check.GetValue() == HealthStatus.Healthy ? outcome.Result() : check;
    }

    private async Task<ValueHolder<HealthStatus>> CheckWithFallbackAsync(string primaryCheckName, string fallbackCheckName, CancellationToken cancellationToken)
    {
        // The fallback is asked only after the primary fails, and its result is returned whether
        // it succeeded or not.
        var check = await _client.GetLicenseServerStatusAsync(primaryCheckName);
        if (!check.IsSucceeded())
            check = await _client.GetLicenseServerStatusAsync(fallbackCheckName);
        return check;
    }

    /// <summary>
    /// Pairs a status result with the check name that produced it, so the caller can record which
    /// server answered.
    /// </summary>
    private sealed class CheckOutcome<T>
    {
        private readonly string _name;
        private readonly ValueHolder<T> _result;

        public CheckOutcome(ValueHolder<T> result, string name)
        {
            _name = name;
            _result = result;
        }

        public bool IsSuccess() => Result().IsSucceeded();

        public string Name() => _name;

        public ValueHolder<T> Result() => _result;
    }

    /// <summary>
    /// Checks the primary licence server, then the fallback when the primary fails, and names the
    /// one that answered last.
    /// </summary>
    private CheckOutcome<HealthStatus> SelectCheck(string primaryCheckName, string fallbackCheckName, CancellationToken cancellationToken)
    {
        var result = _client.GetLicenseServerStatusAsync(primaryCheckName).GetAwaiter().GetResult();
        if (result.IsSucceeded())
        {
            return new CheckOutcome<HealthStatus>(result, primaryCheckName);
        }
        return new CheckOutcome<HealthStatus>(_client.GetLicenseServerStatusAsync(fallbackCheckName).GetAwaiter().GetResult(), fallbackCheckName);
    }
}
