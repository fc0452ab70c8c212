/*
 * Validates licensing when the host starts and stops the application if validation fails.
 * StartAsync marks the shared settings as starting and invalid, then runs three steps in order:
 * health results, API key setup, and identification by licence type. Each step runs only if the
 * previous one succeeded. On the first failure, the error is written to the settings and a notice
 * goes to the event log before the host is told to stop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using PowerServer.Core;

[RegistryOrder(100)]
internal sealed partial class LicenseStartupService : IHostedService
{
    private readonly ISettingsWriter _context;
    private readonly ApiClient _eventLog;
    private readonly IHostApplicationLifetime _lifetime;
    private readonly IDiagnosticsService _diagnostics;
    private readonly IPowerServerIdentityProvider _identity;
    private readonly IResultProvider _health;

    public LicenseStartupService(ISettingsWriter context, ApiClient eventLog, IHostApplicationLifetime lifetime, IDiagnosticsService diagnostics, IPowerServerIdentityProvider identity, IResultProvider health)
    {
        _context = context;
        _eventLog = eventLog;
        _lifetime = lifetime;
        _diagnostics = diagnostics;
        _identity = identity;
        _health = health;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // On success these values are not touched again in this method.
        _context.Set(StartupStatus.Starting);
        _context.Set(LicenseStatus.Invalid);
        _context.Prefix(StringResolver.Resolve(-1034315173));
        var check = await _health.GetResultsAsync(cancellationToken);
        if (check.IsSucceeded())
        {
            check = await _identity.SetApiKeyAsync(cancellationToken);
            if (check.IsSucceeded())
            {
                // The licence type from the settings picks the identification step; an unlisted
                // type throws NotSupportedException, which escapes StartAsync instead of taking
                // the failure path below.
                var identifier = _context.License().Type switch
                {
                    LicenseType.Subscription => await IdentifySubscriptionAsync(cancellationToken),
                    LicenseType.Perpetual => await IdentifyPerpetualAsync(cancellationToken),
                    LicenseType.Site => await IdentifySiteAsync(cancellationToken),
                    LicenseType.SiteTrial => await IdentifyTrialAsync(cancellationToken),
                    _ => throw new NotSupportedException()
                };

                check = identifier;
                if (check.IsSucceeded())
                {
                    return;
                }
            }
        }

        // Reached when any step fails; check then holds the failing step's result, so its error
        // message becomes the settings prefix.
        _context.Set(StartupStatus.Failed);
        _context.Set(LicenseStatus.Invalid);
        _context.Prefix(check.ErrorMessage);
        var host = check.NotAuthenticatedHost();
        // The shut-down message is formatted with the notice host's error code before the notice
        // is sent.
        host.Description(string.Format(Messages.ShutDownService(), host.ErrorCode()));
        await _eventLog.SendNoticeAsync(check.NotAuthenticatedHost(), cancellationToken, true);
        // The stop is requested only after the notice send completes, so the event log receives
        // the failure first.
        _lifetime.StopApplication();
    }

    public Task StopAsync(CancellationToken cancellationToken = default)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Each licence type is identified by reaching the licence server, which reports its health.
    /// </summary>
    private Task<SessionHolder> IdentifySubscriptionAsync(CancellationToken cancellationToken) => _diagnostics.ReportHealthAsync(cancellationToken);

    private Task<SessionHolder> IdentifyPerpetualAsync(CancellationToken cancellationToken) => _diagnostics.ReportHealthAsync(cancellationToken);

    private Task<SessionHolder> IdentifySiteAsync(CancellationToken cancellationToken) => _diagnostics.ReportHealthAsync(cancellationToken);

    private Task<SessionHolder> IdentifyTrialAsync(CancellationToken cancellationToken) => _diagnostics.ReportHealthAsync(cancellationToken);
}
