/*
 * Creates, resolves, expires and kills client sessions, and returns a SessionResult2 in each case.
 * Creation checks the client version, runs licence enforcement through ISessionManager and
 * validates the secure string. It then asks ConnectionNotifier to create the session and attaches
 * licence data and run settings to the result. Resolve and expire first try InitSessionAsync,
 * which accepts an id only for test-mode applications. If that fails, they fall back to
 * ParseSession with the client IP before acting through ConnectionNotifier. Failures go through
 * CreateFailedResult with the error code and a state that depends on the operation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using PowerServer.Core;
using PowerServer.Shared;

[Injection]
internal sealed partial class SessionService
{
    private readonly ILogger _logger;
    private readonly ISettingsWriter _settingsWriter;
    private readonly ConnectionNotifier _connectionNotifier;
    private readonly ISessionManager _sessionManager;
    private readonly IPowerServerConfigurationClient _configurationClient;
    private readonly IOptionsMonitor<PowerServerOptions> _optionsMonitor;

    public SessionService(ILoggerFactory loggerFactory,
        ISettingsWriter settingsWriter,
        ConnectionNotifier connectionNotifier,
        ISessionManager sessionManager,
        IPowerServerConfigurationClient configurationClient,
        IOptionsMonitor<PowerServerOptions> optionsMonitor)
    {
        _optionsMonitor = optionsMonitor;
        _settingsWriter = settingsWriter;
        _connectionNotifier = connectionNotifier;
        _logger = loggerFactory.GetPowerLogger();
        _sessionManager = sessionManager;
        _configurationClient = configurationClient;
    }

    /// <summary>
    /// Starts from InvalidSession and reports Success only when three things hold:
    /// ConnectionNotifier has a request under the id, that request's application runs in Test mode,
    /// and the id parses as a GUID. On success the id and request API are copied into the context;
    /// otherwise the context keeps its empty RequestContext2.
    /// </summary>
    private async Task<SessionContext> InitSessionAsync(string sessionId, string requestApi, CancellationToken cancellationToken)
    {
        var context = new SessionContext
        {
            ErrorCode = SessionErrorCode.InvalidSession
        };

        if (_connectionNotifier.TryGetRequest(sessionId, out RequestContext requestContext))
        {
            var application = await _configurationClient.GetApplicationAsync(requestContext.GetAppName(), cancellationToken);
            if (application.Configuration.RunMode == RunMode.Test && Guid.TryParse(sessionId, out _))
            {
                context.Context.SessionId = sessionId;
                context.Context.RequestApi = requestApi;
                context.ErrorCode = SessionErrorCode.Success;
            }
        }

        return context;
    }

    public async Task<SessionResult2> ResolveSessionAsync(string appName, string requestApi, string clientIPAddress, CancellationToken cancellationToken)
    {
        // When the test-mode path succeeds, both ParseSession and the request API check below are
        // skipped.
        var context = await InitSessionAsync(appName, requestApi, cancellationToken);
        if (context.ErrorCode != SessionErrorCode.Success)
        {
            context.ErrorCode = ParseSession(appName, clientIPAddress, out RequestContext2 requestContext);
            context.Context = requestContext;
            // A parsed session whose recorded request API differs from the caller's fails here,
            // before any refresh, reporting InvalidSession with state None.
            if (context.ErrorCode == SessionErrorCode.Success && !IsRequestApiMatched(context.Context.RequestApi, requestApi))
            {
                return CreateFailedResult(context.Context.SessionId, SessionErrorCode.InvalidSession, SessionState.None, string.Empty);
            }
        }

        // This stays empty if no session was resolved. A parsing failure therefore reports an
        // empty id, while a failed activation reports the resolved id.
        var sessionId = string.Empty;
        if (context.ErrorCode == SessionErrorCode.Success)
        {
            sessionId = context.Context.SessionId;
            context.ErrorCode = await _connectionNotifier.ActiveSession(context.Context.SessionId, cancellationToken);
            if (context.ErrorCode == SessionErrorCode.Success)
            {
                return new SessionResult2(true, context.Context.SessionId, SessionState.Actived);
            }
        }

        return CreateFailedResult(sessionId, context.ErrorCode, SessionState.None, string.Empty);
    }

    public async Task<SessionResult2> CreateSessionAsync(RequestSession request, CancellationToken cancellationToken)
    {
        SessionErrorCode errorCode;
        string message;

        // Versions are compared as strings with culture-sensitive ordering, not numerically. Any
        // version that sorts before the resolved minimum is rejected before licence enforcement
        // runs.
        if (string.Compare(request.Version, StringResolver.Resolve(-1034289970)) < 0)
        {
            errorCode = SessionErrorCode.UnsupportedVersion;
            message = Messages.VersionNotSupported();
        }
        else
        {
            // A missing Content yields an empty string, and ValidateSecureString then judges that
            // empty value.
            var secureString = request.Content?.SecureString ?? string.Empty;

            // Enforcement runs before the activation check, so the prefix read as the failure
            // message below reflects this run.
            await _sessionManager.EnforceLicenseAsync(cancellationToken);

            if (_settingsWriter.GetActivationState() != 0)
            {
                errorCode = SessionErrorCode.ServerUnavailable;
                message = _settingsWriter.Prefix();
            }
            else
            {
                // On success, randomNumber comes out of validation and is passed to CreateSession.
                errorCode = ValidateSecureString(secureString, request.Version, out RandomNumberRequest randomNumber);
                if (errorCode != SessionErrorCode.Success)
                {
                    message = StringResolver.Resolve(-1034314364);
                }
                else
                {
                    var serverAddress = $"{request.ServerIPAddress}{StringResolver.Resolve(-1034292538)}{request.ServerPort}";
                    var application = await _configurationClient.GetApplicationAsync(request.AppName, cancellationToken);
                    // Run settings are encoded for the client's version and combine the
                    // application's run mode with the HMAC option; CurrentValue picks up option
                    // changes without a restart.
                    var runSettings = KeyMappings.Encode(new RunSettings
                    {
                        RunMode = application.Configuration.RunMode,
                        EnableHmac = _optionsMonitor.CurrentValue.EnableHMACAuthentication
                    }, request.Version);
                    var session = _connectionNotifier.CreateSession(request.AppName, serverAddress, request.ClientIPAddress, randomNumber);

                    // The session id and state come from the session ConnectionNotifier just
                    // created, and licence, timeout and region details are added for the client.
                    var result = new SessionResult2(true, session.SessionId, session.SessionState);
                    result.SetLicenseType(_settingsWriter.GetLicense().Type.ToString());
                    result.SetOption(application.Configuration.Request.Timeout);
                    result.SetOption(_settingsWriter.GetLicense().Watermark);
                    result.SetInfo(_settingsWriter.Region());
                    result.SetInfo(_settingsWriter.GetLicense().GetEdition());
                    result.SetInfo(_settingsWriter.GetLicense().GetExpiration());
                    result.SetRunSettings(runSettings);
                    return result;
                }
            }
        }

        // Every creation failure reports an empty session id and state None, with the version,
        // server or validation message chosen above.
        return CreateFailedResult(string.Empty, errorCode, SessionState.None, message);
    }

    public async Task<SessionResult2> ExpireSessionAsync(string sessionId, string clientIPAddress, CancellationToken cancellationToken)
    {
        var expiredSessionId = string.Empty;
        // Expiry resolves the session the same way as ResolveSessionAsync, but it passes an empty
        // request API and does no request API check.
        var context = await InitSessionAsync(sessionId, string.Empty, cancellationToken);
        if (context.ErrorCode != SessionErrorCode.Success)
        {
            context.ErrorCode = ParseSession(sessionId, clientIPAddress, out RequestContext2 requestContext);
            context.Context = requestContext;
        }

        if (context.ErrorCode == SessionErrorCode.Success)
        {
            expiredSessionId = context.Context.SessionId;
            context.ErrorCode = _connectionNotifier.ExpireSession(expiredSessionId);
            if (context.ErrorCode == SessionErrorCode.Success)
            {
                return new SessionResult2(true, expiredSessionId, SessionState.Expired);
            }
        }

        // Unlike resolve, a failed expiry reports state Expired and a null message.
        return CreateFailedResult(expiredSessionId, context.ErrorCode, SessionState.Expired, null);
    }

    public async Task<SessionResult2> KillSessionAsync(string sessionId, CancellationToken cancellationToken)
    {
        // Killing skips InitSessionAsync and ParseSession, so no client IP is involved; the id
        // goes straight to ConnectionNotifier.
        var errorCode = await _connectionNotifier.KillSession(sessionId, cancellationToken);
        if (errorCode == SessionErrorCode.Success)
        {
            return new SessionResult2(true, sessionId, SessionState.Killed);
        }

        return CreateFailedResult(sessionId, errorCode, SessionState.Killed, null);
    }

    private sealed class SessionContext
    {
        public SessionErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Initialised so InitSessionAsync can write SessionId and RequestApi without a null check;
        /// resolve and expire replace it with the parsed context when parsing runs.
        /// </summary>
        public RequestContext2 Context { get; set; } = new RequestContext2();
    }
}
