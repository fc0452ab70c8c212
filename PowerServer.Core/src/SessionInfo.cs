/// <summary>
/// The session a client context refers to; no member of it is read.
/// </summary>
internal class SessionInfo
{
}
