using System.Collections.Concurrent;
using PowerServer.Shared;

/// <summary>
/// Session repository backed by one static dictionary, so every instance shares the same request
/// contexts.
/// </summary>
[Injection(typeof(ISessionRepository))]
internal sealed class PowerServerCache : ISessionRepository
{
    private static readonly ConcurrentDictionary<string, RequestContext> s_requestContexts = new();
}
