using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

/// <summary>
/// Creates, finds and ends the sessions held in the repository, and passes status changes on to
/// the monitors that listen for them.
/// </summary>
internal sealed partial class SessionTimeoutService
{
    private readonly List<Func<bool, Task>> _healthListeners = new List<Func<bool, Task>>();

    public ISession CreateSession(string appName, string serverAddress, string clientIPAddress, RandomNumberRequest randomNumber)
    {
        // The session is added to the repository before it is returned to the caller.
        var session = new UserSession();
        _sessions.Add(new RequestContext(appName, string.Empty, string.Empty, session, randomNumber));
        return session;
    }

    public SessionErrorCode ExpireSession(string sessionId)
    {
        if (!_sessions.TryFind(sessionId, out var request))
        {
            return SessionErrorCode.SessionNotFound;
        }
        // Only UserSession instances can change state here; any other ISession kind gives
        // BadSession.
        if (request.GetISession() is not UserSession session)
        {
            return SessionErrorCode.BadSession;
        }
        // Expiring only marks the state, and the entry stays in the repository, unlike
        // RemoveSession.
        session.SetSessionState(SessionState.Expired);
        return SessionErrorCode.Success;
    }

    public bool TryGetRequest(string sessionId, out RequestContext request) => _sessions.TryFind(sessionId, out request);

    /// <summary>
    /// Only Created or Actived sessions count here; None, Killed and Expired entries count only in
    /// the total.
    /// </summary>
    public int GetSessionCount() => _sessions.FindSessionCollection().Count(request => request.GetISession().SessionState is SessionState.Created or SessionState.Actived);

    public int GetTotalSessionCount() => _sessions.FindSessionCollection().Count;

    public ICollection<RequestContext> GetSessions() => _sessions.FindSessionCollection();

    /// <summary>
    /// Listeners are chained with +=, so adding the same one twice makes it run twice.
    /// </summary>
    public void OnChange(Action<bool> listener) => updateProccess += listener;

    public void HealthStatusChanged(Func<bool, Task> listener) => _healthListeners.Add(listener);

    public void ClearValidation() => status = 0;

    private SessionErrorCode RemoveSession(string sessionId) => _sessions.Remove(sessionId) ? SessionErrorCode.Success : SessionErrorCode.SessionNotFound;
}
