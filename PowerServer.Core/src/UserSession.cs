/*
 * A new session gets an upper-case GUID as its id and starts in the Created state. The current UTC
 * time is set as both its creation time and its last visit time, so the two match until the last
 * visit is updated.
 */
using PowerServer.Core;
using System;

internal sealed partial class UserSession : ISession
{
    private string sessionId;
    private SessionState sessionState;
    private DateTime createTime;
    private DateTime lastVisitTime;

    public UserSession()
    {
        Set(Guid.NewGuid().ToString().ToUpper());
        Set(SessionState.Created);
        Set(DateTime.UtcNow);
        SetLastVisitTime(CreateTime);
    }
    public string SessionId => sessionId;
    public SessionState SessionState => sessionState;
    public DateTime CreateTime => createTime;
    public DateTime LastVisitTime => lastVisitTime;
}
