using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Submits the server's usage under its licence; LicenseStatusWatcher implements it.
/// </summary>
internal interface IUsageStatistics
{
    Task<SessionHolder> SubmitAsync(CancellationToken cancellationToken);
}
