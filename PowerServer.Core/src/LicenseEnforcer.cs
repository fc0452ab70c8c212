/*
 * Compares the number of active sessions with the licensed number plus a grace percentage and
 * sends licence notices. EnforceLicenseAsync first refreshes the session figures from the
 * connectivity client into the settings writer. It then compares the connection notifier's live
 * count with the allowance. If the count is over the allowance while activation state is 0, the
 * licence is marked Limited and the notice text is stored as the settings prefix, which
 * SessionService reads back. Within the allowance a usage notice is sent instead. When session
 * counting is off, a Limited status is reset to Normal with a restored notice.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(ISessionManager))]
internal sealed partial class LicenseEnforcer : ISessionManager
{
    private readonly ConnectivityClient _connectivityClient;
    private readonly ISettingsWriter _settingsWriter;
    private readonly ConnectionNotifier _connectionNotifier;
    private readonly ApiClient _apiClient;

    public LicenseEnforcer(ConnectivityClient connectivityClient, ISettingsWriter settingsWriter,
        ConnectionNotifier connectionNotifier, ApiClient apiClient)
    {
        _connectivityClient = connectivityClient;
        _settingsWriter = settingsWriter;
        _connectionNotifier = connectionNotifier;
        _apiClient = apiClient;
    }

    public async Task EnforceLicenseAsync(CancellationToken cancellationToken)
    {
        // Nothing is enforced under a licence with no positive session number, or while health is
        // anything but Healthy; an unhealthy status also skips the restore branch at the end.
        if (_settingsWriter.GetLicense().SessionNumber <= 0 || _settingsWriter.GetHealthStatus() != HealthStatus.Healthy)
        {
            return;
        }

        if (TryCountSessions(out _))
        {
            // A failed refresh leaves the stored counts untouched and ends the run with no notice
            // and no status change.
            var sessionCount = await _connectivityClient.UpdateSessionInformationAsync(cancellationToken);
            if (!sessionCount.IsSuccess())
            {
                return;
            }

            // The absolute count is stored first and the delta is applied after it; the comparison
            // below uses the notifier's live count, not these stored values.
            _settingsWriter.Set(sessionCount.GetSessionCount());
            _settingsWriter.Adjust(sessionCount.GetSessionDelta());

            if (TryCountSessions(out var activeSessions))
            {
                var licensedSessions = _settingsWriter.GetLicense().SessionNumber;
                var gracePercent = _settingsWriter.GetLicense().SessionGracePercent;
                // If both values are integers the division truncates: 10 licensed sessions with 15
                // percent grace give 10 + 150 / 100 = 10 + 1 = 11 allowed, so a 12th active
                // session exceeds the limit.
                var allowedSessions = licensedSessions + licensedSessions * gracePercent / 100;

                if (activeSessions > allowedSessions)
                {
                    // The limit is acted on only when activation state is 0; otherwise an exceeded
                    // count sends nothing and changes nothing.
                    if (_settingsWriter.GetActivationState() == 0)
                    {
                        var notice = new LicenseNotice(RequestKind.SessionLimitExceeded);
                        notice.SetTitle(Messages.SessionLimitTitle());
                        notice.Text(Messages.SessionLimitExceeded());
                        notice.Properties()[Messages.LicensedSessionsKey()] = licensedSessions.ToString();
                        notice.Properties()[Messages.AllowedSessionsKey()] = allowedSessions.ToString();
                        // The connection count and the active sessions both come from
                        // GetSessionCount, but they are read at different moments, so they can
                        // differ if sessions change in between.
                        notice.Properties()[Messages.ConnectionCountKey()] = _connectionNotifier.GetSessionCount().ToString();
                        notice.Properties()[Messages.ActiveSessionsKey()] = activeSessions.ToString();

                        // The prefix written here is what SessionService.CreateSessionAsync
                        // returns as its failure message when activation state is non-zero.
                        _settingsWriter.Set(LicenseStatus.Limited);
                        _settingsWriter.Prefix(notice.Text());

                        await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
                    }
                }
                else
                {
                    // Within the allowance a usage notice with the same four properties is sent on
                    // every run, and the licence status is left as it is.
                    var notice = new LicenseNotice(RequestKind.SessionUsage);
                    notice.SetTitle(Messages.SessionLimitTitle());
                    notice.Text(Messages.SessionUsage());
                    notice.Properties()[Messages.LicensedSessionsKey()] = licensedSessions.ToString();
                    notice.Properties()[Messages.AllowedSessionsKey()] = allowedSessions.ToString();
                    notice.Properties()[Messages.ConnectionCountKey()] = _connectionNotifier.GetSessionCount().ToString();
                    notice.Properties()[Messages.ActiveSessionsKey()] = activeSessions.ToString();

                    await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
                }

                return;
            }
        }

        // This point is reached only when TryCountSessions reports counting off. The status goes
        // back to Normal before the notice is built, and this notice carries no allowed-sessions
        // property.
        if (_settingsWriter.GetLicenseStatus() == LicenseStatus.Limited)
        {
            _settingsWriter.Set(LicenseStatus.Normal);

            var notice = new LicenseNotice(RequestKind.SessionLimitRestored);
            notice.SetTitle(Messages.SessionRestoredTitle());
            notice.Text(Messages.SessionRestored());

            // The return value is ignored here; only the active count is wanted.
            TryCountSessions(out var activeSessions);

            notice.Properties()[Messages.LicensedSessionsKey()] = _settingsWriter.GetLicense().SessionNumber.ToString();
            notice.Properties()[Messages.ConnectionCountKey()] = _connectionNotifier.GetSessionCount().ToString();
            notice.Properties()[Messages.ActiveSessionsKey()] = activeSessions.ToString();

            await _apiClient.SendNoticeAsync(notice, cancellationToken, true);
        }
    }

    /// <summary>
    /// Sessions are counted only under a licence that limits them; the count is of the active ones.
    /// </summary>
    private bool TryCountSessions(out int activeSessions)
    {
        activeSessions = _connectionNotifier.GetSessionCount();
        return _settingsWriter.GetLicense().SessionNumber > 0;
    }
}
