/*
 * Reports health from the remotely configured connections. It loads them, flattens their members,
 * and fails when any member's service type equals PowerServerConstants.ConfigureServiceNamed;
 * otherwise it reports healthy with fixed data. The failure result comes from
 * CreateFailureResultAsync.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

internal sealed partial class ConnectionHealthCheck2 : IHealthCheck
{
    private readonly IPowerServerConfigurationClient _remoteConfigs;

    public ConnectionHealthCheck2(IPowerServerConfigurationClient remoteConfigs)
    {
        _remoteConfigs = remoteConfigs;
    }

    public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var configs = await _remoteConfigs.GetConnectionsAsync(cancellationToken);
        var enumerable = configs.SelectMany(c => c.Members)
                                .Where(i => i.ServiceType == PowerServerConstants.ConfigureServiceNamed);

        // One matching member anywhere across all connections is enough to fail, and an empty
        // connection list counts as healthy.
        if (enumerable.Any())
        {
            return await CreateFailureResultAsync();
        }

        // The data dictionary carries a placeholder service name, a true remote-config flag and an
        // empty parameter map.
        return HealthCheckResult.Healthy(Messages.HealthyMessage(), new Dictionary<string, object>
        {
            { "DatabaseServiceName", new[] { Messages.NoServiceName() } },
            { "RemoteCCConfigService", true },
            { "ICCParameterServices", new Dictionary<string, IList<string>>() }
        });
    }
}
