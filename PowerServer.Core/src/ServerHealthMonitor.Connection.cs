using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Diagnostics.HealthChecks;

internal sealed partial class ServerHealthMonitor
{
    /// <summary>
    /// Marks the licence server connection unhealthy and drops the stored connection figure, so
    /// CheckAsync stops reporting until the status is Healthy again.
    /// </summary>
    private Task ClearServerConnectionAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        _settingsWriter.Set(HealthStatus.Unhealthy);
        _settingsWriter.Set(0L);
        return Task.CompletedTask;
    }
}
