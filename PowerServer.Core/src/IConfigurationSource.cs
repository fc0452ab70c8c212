using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Loads the configuration a licensed server runs with; ConfigurationBinding implements it.
/// </summary>
internal interface IConfigurationSource
{
    Task<SessionHolder> LoadAsync(CancellationToken cancellationToken);
}
