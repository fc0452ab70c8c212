/// <summary>
/// The life of a client session.
/// </summary>
internal enum SessionState
{
    None,
    Created,
    Actived,
    Killed,
    Expired
}
