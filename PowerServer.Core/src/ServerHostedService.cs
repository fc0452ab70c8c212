/*
 * Decides at host startup how to bring the server up, based on the stored licence status and
 * licence type. Subscription and perpetual licences start a background loop that polls a health
 * checker every hour and runs the activation step only once health is reported healthy. While
 * health is degraded or failing, the loop sends notices, may fall back to an offline grace period,
 * or stops the application. Site and site-trial licences instead run a chain of licence, session,
 * validation, configuration and usage steps that the host awaits; any failing step stops the
 * application. All outcomes are recorded through the shared settings writer, which StopAsync reads
 * again at shutdown.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using PowerServer.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

[RegistryOrder(200)]
internal sealed partial class ServerHostedService : IHostedService
{
    private readonly ILogger _logger;
    private readonly IInitializable _initializer;
    private readonly ConnectivityClient _connectivityClient;
    /// <summary>
    /// Shared state for every path: licence, health and startup status are written here and read
    /// back by StartAsync, StopAsync and the monitor loop.
    /// </summary>
    private readonly ISettingsWriter _settings;
    private readonly ApiClient _apiClient;
    private readonly IHostApplicationLifetime _appLifetime;
    private readonly HealthChecker _healthChecker;
    private readonly ILicenseInfoProvider _licenseInfoProvider;
    private readonly IUsageStatistics _usageStatistics;
    private readonly IConfigurationSource _configurationSource;
    private readonly ILicenseStore _licenseStore;

    /// <summary>
    /// Hours between health checks in the monitor loop; the same number is also written into the
    /// degraded-health notice.
    /// </summary>
    private readonly int _connectionPoolMonitorIntervalHours = 1;


    public ServerHostedService(IInitializable initializer,
                               ConnectivityClient connectivityClient,
                               ISettingsWriter settings,
                               ApiClient apiClient,
                               IHostApplicationLifetime appLifetime,
                               HealthChecker healthChecker,
                               ILicenseInfoProvider licenseInfoProvider,
                               IUsageStatistics usageStatistics,
                               IConfigurationSource configurationSource,
                               ILicenseStore licenseStore,
                               ILoggerFactory loggerFactory)
    {
        _logger                 = LoggerFactoryHelper.CreateLogger(loggerFactory);
        _initializer            = initializer;
        _connectivityClient     = connectivityClient;
        _settings               = settings;
        _apiClient              = apiClient;
        _appLifetime            = appLifetime;
        _healthChecker          = healthChecker;
        _licenseInfoProvider    = licenseInfoProvider;
        _usageStatistics        = usageStatistics;
        _configurationSource    = configurationSource;
        _licenseStore           = licenseStore;
    }

    /// <summary>
    /// Does nothing unless the licence status is already Normal. Subscription and perpetual
    /// monitors are started and their tasks discarded, so host startup does not wait for them and
    /// the host never sees their exceptions. Site and site-trial tasks are returned, so the host
    /// waits for the whole startup chain. Any other licence type throws and fails host startup.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        if (_settings.GetLicenseStatus() == LicenseStatus.Normal)
        {
            if (_settings.GetLicense().Type == LicenseType.Subscription)
            {
                // The activation step is wrapped in a lambda so the monitor can defer it until the
                // first healthy check.
                _ = MonitorUntilHealthyAsync(() => ActivateSubscriptionAsync(cancellationToken), cancellationToken);
            }
            else if (_settings.GetLicense().Type == LicenseType.Perpetual)
            {
                _ = MonitorUntilHealthyAsync(() => ActivatePerpetualAsync(cancellationToken), cancellationToken);
            }
            else if (_settings.GetLicense().Type == LicenseType.Site)
            {
                return StartSiteAsync(cancellationToken);
            }
            else if (_settings.GetLicense().Type == LicenseType.SiteTrial)
            {
                return StartSiteTrialAsync(cancellationToken);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Reports a session count of zero only when health is Healthy and startup reached Started, so
    /// an instance whose startup failed reports nothing.
    /// </summary>
    public async Task StopAsync(CancellationToken cancellationToken)
    {
        _initializer.Initialize();
        if (_settings.GetHealthStatus() == HealthStatus.Healthy && _settings.GetStartupStatus() == StartupStatus.Started)
        {
            await _connectivityClient.ReportSessionNumberAsync(0, cancellationToken);
        }
    }

    /// <summary>
    /// Normally delegates to CanRunOfflineAsync: a false result stops the application, while true
    /// keeps it running so the monitor retries later. Either way the method returns there. The
    /// failure block below runs only when that check throws.
    /// </summary>
    private async Task HandleUnhealthyAsync(ValueHolder<HealthStatus> healthStatus,
                                            int attempt,
                                            CancellationToken cancellationToken)
    {
        try
        {
            if (!await CanRunOfflineAsync(healthStatus, attempt, cancellationToken))
            {
                _appLifetime.StopApplication();
            }
            return;
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
        }

        // Reached only after an exception: marks startup failed and the licence invalid, prefixes
        // the health message, and sends a generic licence-check-failed notice merged with any
        // health notice data before stopping.
        _settings.Set(StartupStatus.Failed);
        _settings.Set(LicenseStatus.Invalid);
        _settings.Prefix(healthStatus.Message);
        LicenseNotice notice = new LicenseNotice(RequestKind.General);
        notice.SetTitle(Messages.LicenseCheckFailedTitle());
        notice.SetText(Messages.LicenseCheckFailedText());
        if (healthStatus.GetNotice() != null)
        {
            JsonDeserializer.AddRange(notice.GetData(), healthStatus.GetNotice().GetData());
        }
        await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
        _appLifetime.StopApplication();
    }

    /// <summary>
    /// Subscription activation succeeds or fails on the configuration load alone. On failure the
    /// result's own notice is retitled with its code and sent, then the application stops.
    /// </summary>
    private async Task ActivateSubscriptionAsync(CancellationToken cancellationToken)
    {
        SessionHolder result = await _configurationSource.LoadAsync(cancellationToken);
        if (result.IsSuccess())
        {
            _settings.Set(LicenseStatus.Normal);
            _settings.Set(StartupStatus.Started);
            _apiClient.NotifyStarted();
            return;
        }

        _settings.Set(StartupStatus.Failed);
        _settings.Set(LicenseStatus.Invalid);
        _settings.Prefix(result.Message);
        LicenseNotice notice = result.GetNotice();
        notice.SetTitle(string.Format(Messages.ErrorTitleFormat(), notice.GetCode()));
        await _apiClient.SendNoticeAsync(result.GetNotice(), cancellationToken, true);
        _appLifetime.StopApplication();
    }

    /// <summary>
    /// Decides whether the server may keep running without a healthy check, using the licence state
    /// stored for the current key. There are four outcomes: no state, an unusable state, a failed
    /// verification, or an expired grace window. Each of these sends a notice and returns false.
    /// Only a usable, verified state that is still inside its grace window returns true.
    /// </summary>
    private async Task<bool> CanRunOfflineAsync(ValueHolder<HealthStatus> healthStatus,
                                                int attempt,
                                                CancellationToken cancellationToken)
    {
        LicenseNotice notice = new LicenseNotice(RequestKind.General);
        LicenseState state = await _licenseStore.GetStateAsync(_settings.GetLicenseKey());

        if (state == null)
        {
            notice.SetTitle(Messages.LicenseCheckFailedTitle());
            notice.SetText(Messages.LicenseCheckFailedText());
        }
        else if (!state.IsUsable)
        {
            notice.SetTitle(Messages.LicenseUnusableTitle());
            notice.SetText(string.Format(Messages.LicenseUnusableText()));
            if (healthStatus.GetNotice() != null)
            {
                JsonDeserializer.AddRange(notice.GetData(), healthStatus.GetNotice().GetData());
            }
            await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
            return false;
        }
        else
        {
            // The stored state is copied into the in-memory licence and the status is set to
            // Normal before verification and the grace check, so these values remain even when the
            // method then returns false.
            _settings.Set(LicenseStatus.Normal);
            _settings.GetLicense().Type                  = state.LicenseType;
            _settings.GetLicense().StartDate             = state.StartDate;
            _settings.GetLicense().ExpireDate            = state.ExpireDate;
            _settings.GetLicense().SupportStartDate      = state.SupportStartDate;
            _settings.GetLicense().SupportExpireDate     = state.SupportExpireDate;
            _settings.GetLicense().LicenseGracePeriodDay = state.LicenseGracePeriodDay;

            bool verified = true;
            // Online validation is attempted only on the first consecutive failure; later attempts
            // treat the licence as verified and go straight to the grace-window check.
            if (attempt == 1)
            {
                verified = (await _licenseInfoProvider.TryValidateLicenseAsync(cancellationToken)).IsSuccess();
            }

            if (!verified)
            {
                notice.SetTitle(Messages.LicenseVerificationFailedTitle());
                notice.SetText(Messages.LicenseVerificationFailedText());
            }
            else
            {
                // Worked example: OfflineStartingGracePeriodDays = 7 gives 168 hours, so a last
                // online time of 10:00 UTC on day 1 sets graceEnd to 10:00 UTC on day 8. The
                // current time must fall strictly between those two instants.
                double graceHours = state.OfflineStartingGracePeriodDays * 24d;
                DateTime lastOnline = UnixTimeConverter.ToDateTime(state.LastOnlineTime);
                DateTime graceEnd = lastOnline.AddHours(graceHours);
                if (DateTime.UtcNow < graceEnd && DateTime.UtcNow > lastOnline)
                {
                    LicenseNotice healthNotice = healthStatus.GetNotice();
                    LicenseNotice graceNotice = new LicenseNotice(RequestKind.General);
                    graceNotice.SetTitle(Messages.OfflineGraceTitle());
                    // The end of the grace period is formatted in local time for display.
                    graceNotice.SetText(string.Format(Messages.OfflineGraceTextFormat(), graceEnd.ToLocalTime()));
                    if (healthNotice != null)
                    {
                        JsonDeserializer.AddRange(graceNotice.GetData(), healthNotice.GetData());
                    }
                    // The last argument is true only on attempt 1 and on attempts 24, 48 and so
                    // on. At the one-hour interval this is about once a day; every other attempt
                    // passes false.
                    await _apiClient.SendNoticeAsync(graceNotice, cancellationToken, attempt == 1 || attempt % 24 == 0);
                    return true;
                }

                notice.SetTitle(Messages.OfflineGraceExpiredTitle());
                notice.SetText(Messages.OfflineGraceExpiredText());
            }
        }

        // Shared exit for the no-state, verification-failed and grace-expired cases. Any health
        // notice data is merged in before the notice is sent and false is returned.
        if (healthStatus.GetNotice() != null)
        {
            JsonDeserializer.AddRange(notice.GetData(), healthStatus.GetNotice().GetData());
        }
        await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
        return false;
    }

    /// <summary>
    /// StartAsync never passes ignoreUsageFailure, so it stays false and a usage submission failure
    /// fails startup.
    /// </summary>
    private Task StartSiteAsync(CancellationToken cancellationToken, bool ignoreUsageFailure = false)
    {
        return StartServerAsync(OnSiteApplicationStarted, cancellationToken, ignoreUsageFailure);
    }

    /// <summary>
    /// Same chain as the site path; only the callback registered for host start differs.
    /// </summary>
    private Task StartSiteTrialAsync(CancellationToken cancellationToken, bool ignoreUsageFailure = false)
    {
        return StartServerAsync(OnSiteTrialApplicationStarted, cancellationToken, ignoreUsageFailure);
    }

    /// <summary>
    /// Sets Healthy first so StopAsync can later report sessions. Each step reassigns result, so
    /// when a step fails its message and notice reach the failure block below. The order is fixed:
    /// licence information, then session counts, then validation, then configuration, then usage
    /// statistics. Each step runs only if the previous one succeeded.
    /// </summary>
    private async Task StartServerAsync(Action onApplicationStarted,
                                        CancellationToken cancellationToken,
                                        bool ignoreUsageFailure)
    {
        _settings.Set(HealthStatus.Healthy);
        ServiceInitializer initResult = await _connectivityClient.GetLicenseInformationAsync(cancellationToken);
        SessionHolder result = initResult;

        if (result.IsSuccess())
        {
            // A successful licence query can still carry an unusable state; that case is turned
            // into a failed result further down instead of continuing.
            if (initResult.GetLicenseState().IsUsable)
            {
                _settings.Set(initResult.GetLicenseState());
                _settings.Set(initResult.GetSettings());

                SessionCountResult sessionCount = await _connectivityClient.UpdateSessionInformationAsync(cancellationToken);
                result = sessionCount;
                if (result.IsSuccess())
                {
                    _settings.Set(sessionCount.GetCount());
                    _settings.Adjust(sessionCount.GetDelta());

                    result = await _licenseInfoProvider.TryValidateLicenseAsync(cancellationToken);
                    if (result.IsSuccess())
                    {
                        result = await _configurationSource.LoadAsync(cancellationToken);
                        if (result.IsSuccess())
                        {
                            result = await _usageStatistics.SubmitAsync(cancellationToken);
                            // The non-short-circuit OR evaluates both operands, but both are plain
                            // values here, so startup continues when submission succeeded or when
                            // failures are ignored.
                            if (result.IsSuccess() | ignoreUsageFailure)
                            {
                                _apiClient.NotifyStarted();
                                _settings.Set(LicenseStatus.Normal);
                                _settings.Set(StartupStatus.Started);

                                // ApplicationStarted is cancelled once the host has started. In
                                // that case instance details are sent at once; otherwise sending
                                // is deferred to the callback. Because the host awaits this task
                                // during startup, the deferred branch is the usual one.
                                if (_appLifetime.ApplicationStarted.IsCancellationRequested)
                                {
                                    await _connectivityClient.SendInstanceDetailsAsync(_appLifetime.ApplicationStopping);
                                }
                                else
                                {
                                    _appLifetime.ApplicationStarted.Register(onApplicationStarted);
                                }

                                // Activation happens only on the fully successful path, after the
                                // statuses are set.
                                _initializer.Activate();
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                // A failed result is built so the unusable case goes through the same failure
                // block, with the licence state's own unusable message as the notice text.
                SessionHolder unusable = new SessionHolder();
                unusable.SetSuccess(false);
                LicenseNotice unusableNotice = new LicenseNotice(RequestKind.LicenseUnusable);
                unusableNotice.SetTitle(Messages.LicenseUnusableAtStartupTitle());
                unusableNotice.SetText(initResult.GetLicenseState().UnusableMessage);
                unusable.SetNotice(unusableNotice);
                result = unusable;
            }
        }

        // Common failure path: records failed startup and an invalid licence, prefixes the failing
        // step's message, retitles its notice with its code, sends it and stops the application.
        _settings.Set(StartupStatus.Failed);
        _settings.Set(LicenseStatus.Invalid);
        _settings.Prefix(result.Message);
        LicenseNotice notice = result.GetNotice();
        notice.SetTitle(string.Format(Messages.ErrorTitleFormat(), notice.GetCode()));
        await _apiClient.SendNoticeAsync(result.GetNotice(), cancellationToken, true);
        _appLifetime.StopApplication();
    }

    /// <summary>
    /// Builds a degraded-health notice that carries the check interval, for example a formatted 1
    /// for the one-hour default. When a health notice exists, its source, text and data are added
    /// as well.
    /// </summary>
    private async Task NotifyDegradedAsync(ValueHolder<HealthStatus> healthStatus,
                                           CancellationToken cancellationToken)
    {
        LicenseNotice healthNotice = healthStatus.GetNotice();
        LicenseNotice notice = new LicenseNotice(RequestKind.HealthDegraded);
        notice.SetTitle(Messages.HealthDegradedTitle());
        notice.SetText(Messages.HealthDegradedText());
        notice.Source = healthNotice?.Source;
        notice.GetData()[Messages.IntervalKey()] = string.Format(Messages.IntervalFormat(), _connectionPoolMonitorIntervalHours);
        if (healthNotice != null)
        {
            notice.GetData()[Messages.DetailKey()] = healthNotice.GetText();
            JsonDeserializer.AddRange(notice.GetData(), healthNotice.GetData());
        }
        await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
    }

    /// <summary>
    /// Loops until cancelled or until the first healthy check, which runs the activation step once,
    /// sends a recovery notice if the previous iteration was not healthy, and exits. Both degraded
    /// and healthy iterations append 0. A failed check or an unhealthy result counts as a failure.
    /// </summary>
    private async Task MonitorUntilHealthyAsync(Func<Task> runTask,
                                                CancellationToken cancellationToken)
    {
        _logger.LogInformation(Messages.MonitoringStarted());
        HealthStatus lastStatus = HealthStatus.Healthy;
        int failureCount = 0;

        while (!cancellationToken.IsCancellationRequested)
        {
            ValueHolder<HealthStatus> healthStatus = await _healthChecker.CheckHealthAsync(cancellationToken);

            if (healthStatus.IsSuccess() && healthStatus.GetValue() == HealthStatus.Healthy)
            {
                await runTask.Invoke();
                if (lastStatus != HealthStatus.Healthy)
                {
                    await NotifyRecoveredAsync(lastStatus, cancellationToken);
                }
                _settings.Append(0L);
                return;
            }

            if (healthStatus.IsSuccess() && healthStatus.GetValue() == HealthStatus.Degraded)
            {
                await NotifyDegradedAsync(healthStatus, cancellationToken);
                await _licenseStore.RefreshAsync(_settings.GetLicenseKey(), cancellationToken);
                _settings.Set(LicenseStatus.Normal);
                // A degraded check resets the count, so attempt numbers count consecutive failures
                // only. For example, unhealthy, unhealthy, degraded, unhealthy gives attempts 1, 2
                // and then 1 again.
                failureCount = 0;
                _settings.Append(0L);
            }
            else
            {
                // The current Unix time is appended only at the start of a run of failures,
                // marking when that run began.
                if (failureCount == 0)
                {
                    _settings.Append(UnixTimeConverter.Now());
                }
                failureCount++;
                await HandleUnhealthyAsync(healthStatus, failureCount, cancellationToken);
            }

            // Stored even when the check itself did not succeed, and compared on the next healthy
            // iteration to choose the recovery notice.
            lastStatus = healthStatus.GetValue();
            if (!cancellationToken.IsCancellationRequested)
            {
                // If cancellation arrives during the wait, Task.Delay throws, which ends the loop
                // through the discarded task.
                await Task.Delay(TimeSpan.FromHours(_connectionPoolMonitorIntervalHours), cancellationToken);
            }
        }
    }

    /// <summary>
    /// Only a previous Degraded or Unhealthy status produces a notice; any other value sends
    /// nothing.
    /// </summary>
    private async Task NotifyRecoveredAsync(HealthStatus lastStatus, CancellationToken cancellationToken)
    {
        if (lastStatus == HealthStatus.Degraded)
        {
            LicenseNotice notice = new LicenseNotice(RequestKind.DegradedRecovered);
            notice.SetTitle(Messages.DegradedRecoveredTitle());
            notice.SetText(Messages.DegradedRecoveredText());
            await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
        }
        else if (lastStatus == HealthStatus.Unhealthy)
        {
            LicenseNotice notice = new LicenseNotice(RequestKind.UnhealthyRecovered);
            notice.SetTitle(Messages.UnhealthyRecoveredTitle());
            notice.SetText(Messages.UnhealthyRecoveredText());
            await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
        }
    }

    /// <summary>
    /// Perpetual activation depends only on licence validation, with the same success and failure
    /// handling as the subscription path.
    /// </summary>
    private async Task ActivatePerpetualAsync(CancellationToken cancellationToken)
    {
        SessionHolder result = await _licenseInfoProvider.TryValidateLicenseAsync(cancellationToken);
        if (result.IsSuccess())
        {
            _settings.Set(LicenseStatus.Normal);
            _settings.Set(StartupStatus.Started);
            _apiClient.NotifyStarted();
            return;
        }

        _settings.Set(StartupStatus.Failed);
        _settings.Set(LicenseStatus.Invalid);
        _settings.Prefix(result.Message);
        LicenseNotice notice = result.GetNotice();
        notice.SetTitle(string.Format(Messages.ErrorTitleFormat(), notice.GetCode()));
        await _apiClient.SendNoticeAsync(result.GetNotice(), cancellationToken, true);
        _appLifetime.StopApplication();
    }

    /// <summary>
    /// Once the host has started, the licence server is told of this instance.
    /// </summary>
    private void OnSiteApplicationStarted() => _ = _connectivityClient.SendInstanceDetailsAsync(_appLifetime.ApplicationStopping);

    /// <summary>
    /// The trial callback sends the same instance details as the site callback.
    /// </summary>
    private void OnSiteTrialApplicationStarted() => OnSiteApplicationStarted();
}
