/*
 * Health check that tests license-server reachability. Site and site-trial licenses skip the
 * probes and always report healthy. Other licenses probe two endpoint pairs; if either pair fails,
 * the check is unhealthy, every probe message is added to the reasons, and a detail entry states
 * the remaining offline grace hours. The returned data always holds the reasons list, the details
 * dictionary and the final health flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;

internal sealed class LicenseHealthCheck : IHealthCheck
{
    private readonly ConnectivityClient connectivityClient;
    private readonly ISettingsWriter settingsClient;
    private readonly ILicenseStore licenseStore;

    public LicenseHealthCheck(ISettingsWriter settingsClient, ConnectivityClient connectivityClient, ILicenseStore licenseStore)
    {
        this.connectivityClient = connectivityClient;
        this.settingsClient = settingsClient;
        this.licenseStore = licenseStore;
    }

    public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        bool isHealthy = true;
        var reasons = new List<string>();
        var details = new Dictionary<string, IList<string>>();

        // The lists are stored before they are filled; the dictionary holds the same objects, so
        // entries added later still show up in the result.
        var healthCheckData = new Dictionary<string, object>()
        {
            { StringResolver.ffg(-1034292431), reasons },
            { StringResolver.ffg(-1034292437), details },
        };

        if (this.settingsClient.GetLicense().Type != LicenseType.Site
            && this.settingsClient.GetLicense().Type != LicenseType.SiteTrial)
        {
            var firstResult = await this.ProbeConnectivityAsync(HealthStatusReporter.PrimaryKeyName, HealthStatusReporter.SecondaryKeyName, cancellationToken);
            var secondResult = await this.ProbeConnectivityAsync(HealthStatusReporter.TertiaryKeyName, HealthStatusReporter.QuaternaryKeyName, cancellationToken);

            // Both pairs are always probed before this test, and reasons are copied only on
            // failure, so a healthy result has an empty reasons list.
            if (!firstResult.IsSuccess || !secondResult.IsSuccess)
            {
                isHealthy = false;
                reasons.AddRange(firstResult.Reasons);
                reasons.AddRange(secondResult.Reasons);

                var remainingHours = await this.GetRemainingGracePeriodHoursAsync(cancellationToken);

                var gracePeriodDetails = new List<string>() { string.Format(Messages.cee(), remainingHours), Messages.cef() };
                details.Add(Messages.ceg(), gracePeriodDetails);
            }
        }

        healthCheckData.Add(StringResolver.ffg(-1034292420), isHealthy);

        return isHealthy ? HealthCheckResult.Healthy(Messages.ced(), healthCheckData) : HealthCheckResult.Unhealthy(Messages.ced(), null, healthCheckData);
    }

    /// <summary>
    /// The grace length comes from the license's hour setting once startup is done, or from the
    /// stored license state in days times 24 otherwise; a missing state leaves 0.
    /// </summary>
    private async Task<double> GetRemainingGracePeriodHoursAsync(CancellationToken cancellationToken)
    {
        int gracePeriodHours = 0;

        if (this.settingsClient.GetStartupStatus() == StartupStatus.Started)
        {
            gracePeriodHours = this.settingsClient.GetLicense().ClientOfflineGracePeriodHour;
        }
        else
        {
            LicenseState licenseState = await this.licenseStore.__ned7b547781bdc0249feda465(this.settingsClient.GetLicense());

            if (licenseState != null)
            {
                gracePeriodHours = licenseState.OfflineStartingGracePeriodDays * 24;
            }
        }

        // With no grace period or no offline timestamp, the full grace length is returned
        // unchanged; for example, 0 when no state was found.
        if (gracePeriodHours > 0 && this.settingsClient.GetOfflineSince() > 0L)
        {
            // Example: grace 72 hours, offline 10.5 hours ago gives Floor(72 - 10.5) = 61. Once
            // the period has passed the result is negative, for example Floor(-0.5) = -1.
            return Math.Floor((UnixTimeConverter.bza(this.settingsClient.GetOfflineSince()).AddHours(gracePeriodHours) - DateTime.UtcNow).TotalHours);
        }

        return gracePeriodHours;
    }

    /// <summary>
    /// Both endpoints are always probed, even after the first fails; each adds one message with its
    /// URL's trailing slashes trimmed, and success needs both.
    /// </summary>
    private async Task<ConnectivityResult> ProbeConnectivityAsync(string firstUrl, string secondUrl, CancellationToken cancellationToken)
    {
        var reasons = new List<string>();

        SessionHolder firstSession = await this.connectivityClient.ProbeEndpointAsync(firstUrl, cancellationToken);
        reasons.Add(firstSession.IsSucceeded() ? string.Format(Messages.cec(), firstUrl.TrimEnd('/')) : string.Format(Messages.ceb(), firstUrl.TrimEnd('/')));

        SessionHolder secondSession = await this.connectivityClient.ProbeEndpointAsync(secondUrl, cancellationToken);
        reasons.Add(secondSession.IsSucceeded() ? string.Format(Messages.cec(), secondUrl.TrimEnd('/')) : string.Format(Messages.ceb(), secondUrl.TrimEnd('/')));

        return new ConnectivityResult(firstSession.IsSucceeded() && secondSession.IsSucceeded(), reasons);
    }

    private sealed class ConnectivityResult
    {
        public ConnectivityResult(bool isSuccess, List<string> reasons)
        {
            this.Reasons = reasons;
            this.IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; private set; }

        public List<string> Reasons { get; private set; }
    }
}
