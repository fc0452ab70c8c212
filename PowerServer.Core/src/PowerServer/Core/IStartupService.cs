namespace PowerServer.Core;

/// <summary>
/// Whether the server is still starting, so that no request reaches it yet.
/// </summary>
public interface IStartupService
{
    bool IsTransient { get; }
}
