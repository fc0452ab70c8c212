/*
 * A session repository over one static concurrent dictionary keyed by session id, so every
 * instance shares the same sessions.
 */
using System.Collections.Concurrent;
using PowerServer.Shared;

[Injection(typeof(ISessionRepository))]
internal sealed class PowerServerCache : ISessionRepository
{
    private static readonly ConcurrentDictionary<string, RequestContext> s_requestContexts = new();

    public ICollection<RequestContext> FindSessionCollection() => s_requestContexts.Values;

    /// <summary>
    /// A null session id is treated as the empty string, so lookup and removal do not throw on
    /// null.
    /// </summary>
    public bool TryFind(string sessionId, out RequestContext request) => s_requestContexts.TryGetValue(sessionId ?? string.Empty, out request);

    /// <summary>
    /// Adding overwrites any request already stored under the same session id.
    /// </summary>
    public void Add(RequestContext request) => s_requestContexts[request.GetSessionId()] = request;

    public bool Remove(string sessionId) => s_requestContexts.TryRemove(sessionId ?? string.Empty, out _);
}
