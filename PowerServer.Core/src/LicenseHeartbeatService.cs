/*
 * Runs as a hosted background loop whose work is chosen once at start. A SiteTrial license gets
 * periodic validation with expiry notices, and any other type gets periodic health checks
 * reporting degradation, loss of contact and recovery. Both loops wait an interval from the
 * license options, skip checks until startup is Started, and record outcomes in the shared
 * _applicationState. The health loop keeps a local phase so that recovery is reported once, on the
 * first healthy tick after a failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Logging;
using PowerServer.Core;

[RegistryOrder(500)]
sealed partial class LicenseHeartbeatService : Microsoft.Extensions.Hosting.BackgroundService
{
    private readonly Microsoft.Extensions.Logging.ILogger _logger;
    private readonly IInitializable _initializer;
    private readonly ISettingsWriter _applicationState;
    private readonly ApiClient _apiClient;
    private readonly ILicenseInfoProvider _auditor;
    private readonly HealthChecker _healthChecksService;
    private readonly ILicenseStore _licenseStore;

    public LicenseHeartbeatService(
        IInitializable initializer,
        ILoggerFactory loggerFactory,
        ISettingsWriter applicationState,
        ApiClient apiClient,
        HealthChecker healthChecksService,
        ILicenseInfoProvider auditor,
        ILicenseStore licenseStore)
    {
        _initializer = initializer;
        _applicationState = applicationState;
        _apiClient = apiClient;
        _healthChecksService = healthChecksService;
        _auditor = auditor;
        _licenseStore = licenseStore;
        _logger = LoggerFactoryHelper.CreateLogger(loggerFactory);
    }

    /// <summary>
    /// The license type is read only here, so a type change while running does not swap loops.
    /// </summary>
    protected override async Task ExecuteAsync(CancellationToken cancellationToken)
    {
        if (_applicationState.GetLicense().Type == LicenseType.SiteTrial)
            await ToCheckLicense(cancellationToken);
        else
            await ToMonitorHealth(cancellationToken);
    }

    /// <summary>
    /// 定时检测服务的健康状态，并根据结果发送对应的通知。
    /// </summary>
    private async Task ToMonitorHealth(CancellationToken cancellationToken)
    {
        var lastOnline = DateTime.Now;
        var phase = LicenseCheckPhase.None;
        // The license type is re-read on each pass, and once it is Site this loop and the service
        // finish.
        while (!cancellationToken.IsCancellationRequested &&
            _applicationState.GetLicense().Type != LicenseType.Site)
        {
            try
            {
                // The wait comes first, so the first check runs one interval after start.
                // Cancellation during the wait throws OperationCanceledException, which is caught
                // below before the loop condition ends the loop.
                await Task.Delay(GetHeartbeatInterval(), cancellationToken);
                if (_applicationState.GetStartupStatus() != StartupStatus.Started)
                    continue;
                var healthChecksResult = await _healthChecksService.CheckHealthAsync(cancellationToken);
                if (healthChecksResult.IsSuccess())
                {
                    _applicationState.Set(healthChecksResult.GetValue() == HealthStatus.Unhealthy
                        ? HealthStatus.Degraded
                        : healthChecksResult.GetValue());
                    if (healthChecksResult.GetValue() == HealthStatus.Healthy)
                    {
                        MarkHealthy();
                        _logger.LogTrace(Messages.CheckSucceeded());
                        // Recovery is reported only when the previous tick left a phase. The phase
                        // is then cleared so the notice is not repeated.
                        if (phase != LicenseCheckPhase.None)
                            await ToLog_Licensed(phase, cancellationToken);
                        phase = LicenseCheckPhase.None;
                    }
                    else
                    {
                        MarkUnhealthy();
                        // The degraded notice is sent and the license status saved on every
                        // non-Healthy tick, not just the first.
                        phase = LicenseCheckPhase.Degraded;
                        await ToCallBackFromHealthChecks(healthChecksResult, cancellationToken);
                        await _licenseStore.SaveAsync(
                            _applicationState.GetLicenseStatus(), cancellationToken);
                    }
                    _applicationState.Append(0L);
                }
                else
                {
                    MarkUnhealthy();
                    // lastOnline is reset only on entering Offline, so the grace deadline counts
                    // from the first failed check of a run. Failures at 10:00, 11:00 and 12:00 all
                    // measure from 10:00.
                    if (phase != LicenseCheckPhase.Offline)
                    {
                        lastOnline = DateTime.Now;
                        _applicationState.Append(UnixTimeConverter.CurrentUnixTime());
                    }
                    phase = LicenseCheckPhase.Offline;
                    await ToCallBackFromHeartbeat(lastOnline,
                        (SessionHolder)healthChecksResult, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                // Other errors are logged, and the loop goes on to its next interval.
                if (!(ex is OperationCanceledException))
                    _logger.LogError(ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// 定时检测授权信息的有效性，授权失效时发送通知。
    /// </summary>
    private async Task ToCheckLicense(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                await Task.Delay(GetLicenseCheckInterval(), cancellationToken);
                if (_applicationState.GetStartupStatus() != StartupStatus.Started)
                    continue;

                var result = await _auditor.TryValidateLicenseAsync(cancellationToken);
                if (result.IsSuccess())
                {
                    _logger.LogTrace(Messages.CheckSucceeded());
                    continue;
                }

                // Every failed validation sets Expired and sends a fresh notice, so the notice
                // repeats each interval until validation succeeds.
                _applicationState.Set(LicenseStatus.Expired);
                var newRequest = new LicenseNotice(RequestKind.LicenseExpired);
                newRequest.Title = Messages.LicenseExpiredTitle();
                newRequest.Message = Messages.LicenseExpiredMessage();

                // Both dates use the same format string from StringResolver. The check date is
                // today's UTC date, and the expiry comes from the license's Unix ExpireDate.
                var graceDate = UnixTimeConverter.FromUnixTime(
                    _applicationState.GetLicense().ExpireDate);
                newRequest.PropertyItems[Messages.CheckDateKey()] =
                    DateTime.UtcNow.Date.ToString(StringResolver.Resolve(-1034293904));
                newRequest.PropertyItems[Messages.ExpireDateKey()] =
                    graceDate.Date.ToString(StringResolver.Resolve(-1034293904));

                await _apiClient.SendNoticeAsync(newRequest, cancellationToken, true);
            }
            catch (Exception ex)
            {
                if (!(ex is OperationCanceledException))
                    _logger.LogError(ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// The licence server gives the intervals in seconds; until it has, an hour.
    /// </summary>
    private TimeSpan GetHeartbeatInterval() => IntervalOf(_applicationState.LicenseOptions().HeartbeatIntervalSecond);

    private TimeSpan GetLicenseCheckInterval() => IntervalOf(_applicationState.LicenseOptions().SynchronIntervalSecond);

    /// <summary>
    /// Zero or negative seconds fall back to one hour: 0 or -5 gives 3600 seconds, and 300 gives
    /// five minutes.
    /// </summary>
    private static TimeSpan IntervalOf(int seconds) => TimeSpan.FromSeconds(seconds > 0 ? seconds : 3600);

    private void MarkHealthy() => _applicationState.Set(HealthStatus.Healthy);

    private void MarkUnhealthy() => _applicationState.Set(HealthStatus.Unhealthy);
}
