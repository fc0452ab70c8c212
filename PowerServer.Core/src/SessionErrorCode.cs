/// <summary>
/// The outcome of a session operation.
/// </summary>
internal enum SessionErrorCode
{
    Success,
    Failure,
    BadArgument,
    BadSession,
    InvalidSession,
    SessionNotFound,
    SessionExpired,
    SessionKilled,
    UnsupportedVersion,
    ServerUnavailable
}
