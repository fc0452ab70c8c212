/*
 * Implements the session client interface by forwarding to SessionService and ConnectionNotifier
 * and wrapping each session response with the request that produced it. Counting and listing
 * finish synchronously and ignore the cancellation token. Create, kill and destroy await the
 * session service and pass the token on.
 */
using PowerServer.Core;
using PowerServer.Shared;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

[Injection(typeof(IPowerServerSessionClient))]
internal sealed class PowerServerSessionClient : IPowerServerSessionClient
{
    #region [ Fields ]

    private readonly SessionService _sessionHandler;

    private readonly ISettingsWriter _settingsWriter;

    private readonly ConnectionNotifier _runtimeMetrics;

    #endregion

    #region [ Ctors ]

    public PowerServerSessionClient(SessionService sessionHandler, ISettingsWriter settingsWriter, ConnectionNotifier runtimeMetrics)
    {
        _sessionHandler = sessionHandler;
        _settingsWriter = settingsWriter;
        _runtimeMetrics = runtimeMetrics;
    }

    #endregion

    #region [ Implements Interface IPowerServerSessionClient ]

    public Task<int> GetSessionCountAsync(CancellationToken cancellation)
    {
        return Task.FromResult(_runtimeMetrics.GetTotalSessionCount());
    }

    public Task<IList<SessionQueryResult>> GetAllSessionAsync(CancellationToken cancellation)
    {
        return Task.FromResult(_sessionHandler.GetAllSessionsObject());
    }

    /// <summary>
    /// The result pairs the caller's request with the service's response session.
    /// </summary>
    public async Task<ISessionResult> CreateSessionAsync(RequestSession requestSession, CancellationToken cancellation)
    {
        var responseSession = await _sessionHandler.CreateSessionAsync(requestSession, cancellation);
        return new SessionResult3(requestSession, responseSession);
    }

    /// <summary>
    /// Only a secure session string comes in, so the result is paired with a new empty request
    /// object.
    /// </summary>
    public async Task<ISessionResult> KillSessionAsync(string secureSession, CancellationToken cancellation)
    {
        var responseSession = await _sessionHandler.KillSessionAsync(secureSession, cancellation);
        return new SessionResult3(new RequestMainDataBase(), responseSession);
    }

    /// <summary>
    /// Destroying expires the session by its secure session and version, and wraps the response in
    /// SessionResult rather than SessionResult3.
    /// </summary>
    public async Task<ISessionResult> DestroySessionAsync(RequestSession requestSession, CancellationToken cancellation)
    {
        var responseSession = await _sessionHandler.ExpireSessionAsync(requestSession.SecureSession, requestSession.Version, cancellation);
        return new SessionResult(requestSession, responseSession);
    }

    #endregion
}
