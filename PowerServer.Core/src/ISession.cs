/// <summary>
/// A client session; UserSession implements it.
/// </summary>
internal interface ISession
{
    string SessionId { get; }

    SessionState SessionState { get; }

    DateTime CreateTime { get; }

    DateTime LastVisitTime { get; }
}
