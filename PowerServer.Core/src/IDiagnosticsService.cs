using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Reports the health status; HealthStatusReporter implements it.
/// </summary>
internal interface IDiagnosticsService
{
    Task<SessionHolder> ReportHealthAsync(CancellationToken cancellationToken);
}
