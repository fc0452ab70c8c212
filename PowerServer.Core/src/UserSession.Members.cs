using System;

internal sealed partial class UserSession
{
    /// <summary>
    /// The overload is picked by argument type, and each one assigns exactly one field.
    /// </summary>
    private void Set(string id) => sessionId = id;

    private void Set(SessionState state) => sessionState = state;

    private void Set(DateTime time) => createTime = time;

    /// <summary>
    /// The value is stored as given, with no check against createTime.
    /// </summary>
    public void SetLastVisitTime(DateTime time) => lastVisitTime = time;

    public void SetSessionState(SessionState state) => sessionState = state;
}
