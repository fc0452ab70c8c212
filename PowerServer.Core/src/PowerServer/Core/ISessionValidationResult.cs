namespace PowerServer.Core;

/// <summary>
/// The session a request was checked against, with the error of a failed check.
/// </summary>
public interface ISessionValidationResult
{
    int ErrCode { get; }

    string ErrMsg { get; }

    string SessionId { get; }
}
