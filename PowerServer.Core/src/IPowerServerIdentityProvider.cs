using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Gives the server the key it identifies itself with to the licence server.
/// </summary>
internal interface IPowerServerIdentityProvider
{
    Task<SessionHolder> SetApiKeyAsync(CancellationToken cancellationToken);
}
