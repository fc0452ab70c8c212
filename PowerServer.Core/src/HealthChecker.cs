using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Runs the host's health checks; HealthCheckRunner implements it.
/// </summary>
internal interface HealthChecker
{
    Task<ValueHolder<Microsoft.Extensions.Diagnostics.HealthChecks.HealthStatus>> CheckHealthAsync(CancellationToken cancellationToken);
}
