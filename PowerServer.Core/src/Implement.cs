/*
 * Runs the session lifecycle for the server: a periodic sweep, explicit kills, and keep-alive
 * activation. CheckConnectionStatus fetches each session's app options and may mark an idle
 * UserSession Expired. OnSessionHandler, KillSession and ActiveSession all run that check before
 * acting on the state it leaves behind. Killed or Expired sessions end up in RemoveSession, while
 * ActiveSession refreshes the last-visit time of sessions that are still live. ServerInfo is a
 * plain data holder with empty-string and Healthy defaults.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.Extensions.Diagnostics.HealthChecks;

using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(ConnectionNotifier))]
internal sealed partial class SessionTimeoutService :
    ConnectionNotifier
{
    private volatile int timeout;
    private volatile int status;
    private Action<bool>? updateProccess;

    private readonly StatisticsLogger _logger;
    private readonly ISessionRepository _sessions;
    private readonly IPowerServerConfigurationClient _client;
    private readonly ContextRegistry _registry;

    public SessionTimeoutService(
        StatisticsLogger logger, ISessionRepository sessions, IPowerServerConfigurationClient client, ContextRegistry registry)
    {
        _logger = logger;
        _sessions = sessions;
        _client = client;
        _registry = registry;
    }

    [SuppressMessage("Style", "IDE1006:命名样式", Justification = "<挂起>")]
    public async Task OnSessionHandler(
        CancellationToken cancellationToken)
    {
        // A null or empty collection ends the sweep at once.
        if (_sessions.FindSessionCollection() is not { Count: > 0 } collection)
        {
            return;
        }

        foreach (var session in collection)
        {
            // The check runs before the state test, so a session that has just gone idle past its
            // timeout can be marked Expired and considered in the same pass.
            var waitmillseconds = await CheckConnectionStatus(session, cancellationToken);
            if (session.GetISession().SessionState is not SessionState.Killed and not SessionState.Expired)
            {
                continue;
            }

            var sessionnow = DateTime.UtcNow;
            // Removal needs the last visit plus 3600 seconds plus the app timeout to have passed;
            // with timeout 600 and a last visit at 10:00, the session stays until after 11:10.
            var sessiontimeout =
                session.GetISession().LastVisitTime.AddSeconds(3600d);
            // Sessions whose cutoff is still ahead of the current time are skipped here; removal
            // happens only once the cutoff has passed.
            if (sessiontimeout.AddSeconds(waitmillseconds) > sessionnow)
            {
                continue;
            }

            _logger.LogInformation($"session {session.GetISession().SessionId} is  {session.GetISession().SessionState},time: {session.GetISession().LastVisitTime}");
            // The returned error code is discarded, so a failed removal is not reported here.
            _ = RemoveSession(session.GetISession().SessionId);
        }
    }

    [SuppressMessage("Style", "IDE1006:命名样式", Justification = "<挂起>")]
    public async Task<SessionErrorCode> KillSession(
        string sessionid, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(sessionid))
        {
            return SessionErrorCode.BadArgument;
        }

        if (!_sessions.TryFind(sessionid, out var request))
        {
            return SessionErrorCode.SessionNotFound;
        }

        if (request!.GetISession() is not UserSession @base)
        {
            return SessionErrorCode.BadSession;
        }

        // The registry kill is awaited before the state change and removal, so a cancelled or
        // failing kill leaves the session in place.
        await _registry
            .KillCurrentSession(sessionid, cancellationToken);

        @base.SetSessionState(SessionState.Killed);

        _logger.LogInformation($"session {request.GetISession().SessionId} is {request.GetISession().SessionState},time: {request.GetISession().LastVisitTime} , has killed");

        return RemoveSession(request.GetISession().SessionId);
    }

    [SuppressMessage("Style", "IDE1006:命名样式", Justification = "<挂起>")]
    public async Task<SessionErrorCode> ActiveSession(
        string sessionid, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(sessionid))
        {
            return SessionErrorCode.BadArgument;
        }

        if (!_sessions.TryFind(sessionid, out var request))
        {
            return SessionErrorCode.SessionNotFound;
        }

        // Checking first means a session already idle past its timeout reports SessionExpired
        // instead of being revived.
        await CheckConnectionStatus(request!, cancellationToken);

        _logger.LogInformation($"session {request!.GetISession().SessionId} is {request.GetISession().SessionState},time: {request.GetISession().LastVisitTime} , has actived");

        // A Created session moves to Actived on its first successful call.
        if (request.GetISession().SessionState is SessionState.Actived or SessionState.Created)
        {
            if (request.GetISession() is not UserSession @base)
            {
                return SessionErrorCode.BadSession;
            }

            @base.SetLastVisitTime(DateTime.UtcNow);
            @base.SetSessionState(SessionState.Actived);
            return SessionErrorCode.Success;
        }

        // Any other state yields Failure.
        return request.GetISession().SessionState switch
        {
            SessionState.Killed => SessionErrorCode.SessionKilled,
            SessionState.Expired => SessionErrorCode.SessionExpired,
            _ => SessionErrorCode.Failure
        };
    }

    [SuppressMessage("Style", "IDE1006:命名样式", Justification = "<挂起>")]
    private async Task<int> CheckConnectionStatus(
        RequestContext request, CancellationToken cancellationToken)
    {
        var options = await _client
                .GetSessionOptionsAsync(request.GetAppName(), cancellationToken);

        // A timeout of zero or less turns off expiry, but the value is still returned and added to
        // the sweep cutoff.
        if (options.Timeout > 0)
        {
            var sessionnow = DateTime.UtcNow;
            var sessiondiff = sessionnow.Subtract(request.GetISession().LastVisitTime);
            // The comparison is strict and in seconds: with timeout 600, an idle time of 600.0
            // seconds keeps the session, and 600.5 expires it.
            if (options.Timeout < sessiondiff.TotalSeconds &&
                request.GetISession() is UserSession @base)
            {
                @base.SetSessionState(SessionState.Expired);
            }
        }

        return options.Timeout;
    }
}

internal sealed class ServerInfo
{
    public long ServerTime
    {
        get;
        set;
    }

    public string ServerName
    {
        get;
        set;
    } = string.Empty;

    public string ServerAddress
    {
        get;
        set;
    } = string.Empty;

    public string RandomNumber
    {
        get;
        set;
    } = string.Empty;

    public HealthStatus ServerStatus
    {
        get;
        set;
    } = HealthStatus.Healthy;
}
