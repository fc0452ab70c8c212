/// <summary>
/// The sessions held in memory; PowerServerCache implements it.
/// </summary>
internal interface ISessionRepository
{
    ICollection<RequestContext> FindSessionCollection();

    bool TryFind(string sessionId, out RequestContext request);

    void Add(RequestContext request);

    bool Remove(string sessionId);
}
