/// <summary>
/// The sessions the licence server counts for this licence, over all its instances, or the notice
/// of why it could not say.
/// </summary>
internal class SessionCountResult : SessionHolder
{
    private readonly int _sessionCount;
    private readonly int _instanceCount;

    public SessionCountResult(LicenseNotice notice)
    {
        SetSucceeded(false);
        SetNotice(notice);
    }

    public SessionCountResult(int sessionCount, int instanceCount)
    {
        _sessionCount = sessionCount;
        _instanceCount = instanceCount;
    }

    public int GetSessionCount() => _sessionCount;

    public int GetCount() => _sessionCount;

    /// <summary>
    /// The instances the sessions spread over.
    /// </summary>
    public int GetSessionDelta() => _instanceCount;

    public int GetDelta() => _instanceCount;

    public bool HasValue => IsSucceeded();

    public int ActiveConnections => _sessionCount;

    public int Access => _instanceCount;
}
