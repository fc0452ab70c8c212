namespace PowerServer.Core;

/// <summary>
/// The result of creating, killing or destroying a session.
/// </summary>
public interface ISessionResult : IBaseResult
{
}
