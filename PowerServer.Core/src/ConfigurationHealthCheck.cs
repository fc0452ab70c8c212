/*
 * Checks two configuration settings and the hosting service's display address against one resolved
 * prefix, and reports the result as healthy or unhealthy. An error message and a suggestion are
 * added when either check fails. Both are returned in the result data, together with a flag for
 * the outcome.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;

/// <summary>
/// 健康检查服务类。
/// </summary>
internal sealed class ConfigurationHealthCheck : IHealthCheck
{
    private readonly IConfiguration configuration;

    private readonly IPowerServerHostingService hostingService;

    public ConfigurationHealthCheck(IConfiguration configuration, IPowerServerHostingService hostingService)
    {
        this.configuration = configuration;

        this.hostingService = hostingService;
    }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        bool healthy = true;

        List<string> errors = [];

        Dictionary<string, IList<string>> suggestions = [];

        // The data holds the errors list and the suggestions dictionary themselves, so entries
        // added below appear in the result without being added again.
        Dictionary<string, object> data = new()
        {
            { StringResolver.Resolve(-1034292431), errors },

            { StringResolver.Resolve(-1034292437), suggestions }
        };

        string displayAddress = hostingService.GetDisplayAddress();

        // The configuration indexer gives null for a missing key, and a null or blank value turns
        // off its half of the test below.
        string firstSetting = configuration[StringResolver.Resolve(-1034291773)];

        string secondSetting = configuration[StringResolver.Resolve(-1034291906)];

        // The result is unhealthy if the second setting is set but does not start with the prefix,
        // or if the first setting is set and the display address does not start with it; case is
        // ignored. For example, with both settings blank the result is healthy whatever the
        // address is.
        if (!string.IsNullOrWhiteSpace(secondSetting) && !secondSetting.StartsWith(StringResolver.Resolve(-1034292706), StringComparison.OrdinalIgnoreCase) ||
            !string.IsNullOrWhiteSpace(firstSetting) && !displayAddress.StartsWith(StringResolver.Resolve(-1034292706), StringComparison.OrdinalIgnoreCase))
        {
            healthy = false;

            errors.Add(Messages.AddressCheckFailed());

            suggestions.Add(Messages.AddressCheckItem(), [Messages.AddressCheckHint()]);
        }

        // The outcome flag is stored in the data as well, so readers of the data see it next to
        // the errors.
        data.Add(StringResolver.Resolve(-1034292420), healthy);

        return Task.FromResult(healthy ? HealthCheckResult.Healthy(Messages.ConfigurationCheckDescription(), data) : HealthCheckResult.Unhealthy(Messages.ConfigurationCheckDescription(), data: data));
    }
}
