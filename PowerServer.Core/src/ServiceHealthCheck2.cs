/*
 * Health check that always reports Healthy, ignoring its context, with fresh data each call: an
 * empty string list, true, and an empty dictionary of string lists under three resolved keys.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;

internal sealed class ServiceHealthCheck2 : IHealthCheck
{
    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var data = new Dictionary<string, object>()
        {
            [StringResolver.Resolve(-1034292431)] = new List<string>(),
            [StringResolver.Resolve(-1034292420)] = true,
            [StringResolver.Resolve(-1034292437)] = new Dictionary<string, IList<string>>()
        };

        return Task.FromResult(HealthCheckResult.Healthy(Messages.ServiceHealthy(), data));
    }
}
