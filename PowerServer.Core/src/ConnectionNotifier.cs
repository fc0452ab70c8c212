/// <summary>
/// Sweeps, kills and reactivates sessions and tells about option changes; SessionTimeoutService implements it.
/// </summary>
internal interface ConnectionNotifier
{
    ISession CreateSession(string appName, string serverAddress, string clientIPAddress, RandomNumberRequest randomNumber);

    SessionErrorCode ExpireSession(string sessionId);

    Task<SessionErrorCode> KillSession(string sessionid, CancellationToken cancellationToken);

    Task<SessionErrorCode> ActiveSession(string sessionid, CancellationToken cancellationToken);

    bool TryGetRequest(string sessionId, out RequestContext request);

    int GetSessionCount();

    int GetTotalSessionCount();

    ICollection<RequestContext> GetSessions();

    void OnChange(Action<bool> listener);

    void HealthStatusChanged(Func<bool, Task> listener);
}
