using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Core;

/// <summary>
/// Creates and destroys the sessions of the server API's clients.
/// </summary>
public interface IPowerServerSessionClient
{
    Task<ISessionResult> CreateSessionAsync(RequestSession requestSession, CancellationToken cancellation);

    Task<ISessionResult> DestroySessionAsync(RequestSession requestSession, CancellationToken cancellation);
}
