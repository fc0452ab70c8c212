/*
 * Reports whether authentication is enabled in the current server options. It builds one data
 * dictionary with three entries: a list of items that are not configured, the flag itself, and a
 * map from hints to message lists. The list and the map are filled only when authentication is
 * off, and the result is then Unhealthy. Otherwise the result is Healthy and both collections stay
 * empty.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Options;
using PowerServer.Core;

internal sealed class AuthenticationHealthCheck : IHealthCheck
{
    private readonly IOptionsMonitor<PowerServerOptions> _optionsMonitor;

    public AuthenticationHealthCheck(IOptionsMonitor<PowerServerOptions> optionsMonitor)
    {
        _optionsMonitor = optionsMonitor;
    }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var arrays = new List<string>();
        var sampleLogging = new Dictionary<string, IList<string>>();
        // The dictionary holds the list and the map by reference, so items added below still
        // appear in the returned data.
        var data = new Dictionary<string, object>
        {
            { "NotConfiguredItems:", arrays },
            { "EnableAuthentication:", _optionsMonitor.CurrentValue.EnableAuthentication },
            { "ContentLengthInformation:", sampleLogging }
        };
        if (!_optionsMonitor.CurrentValue.EnableAuthentication)
        {
            arrays.Add(Messages.AuthenticationSchemes());

            var lists = new List<string>();
            lists.Add(Messages.IdleConnectionTimeout());
            lists.Add(Messages.RequestQueueTimeout());
            sampleLogging.Add(Messages.ConnectionTimeoutHint(), lists);
        }

        return Task.FromResult(!_optionsMonitor.CurrentValue.EnableAuthentication
            ? HealthCheckResult.Unhealthy(description: Messages.AuthenticationNotConfigured(), data: data)
            : HealthCheckResult.Healthy(description: Messages.AuthenticationNotConfigured(), data: data));
    }
}
