/*
 * Reports whether the hosting service's display address starts with a required prefix, compared
 * without regard to case. An address without it gives Unhealthy with one message and one advice
 * entry under a title. Otherwise the result is Healthy with both collections empty. Either way the
 * data carries the message list, the advice dictionary and a boolean health flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;

internal sealed class AddressHealthCheck : IHealthCheck
{
    private readonly IPowerServerHostingService hostingService;

    public AddressHealthCheck(IPowerServerHostingService service)
    {
        hostingService = service;
    }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var isHealthy = true;
        var messages = new List<string>();
        var details = new Dictionary<string, IList<string>>();
        string address = hostingService.GetDisplayAddress();

        // The collections go into the data before they are filled; the data holds references to
        // them, so entries added later still show in the result.
        var data = new Dictionary<string, object>
        {
            { StringResolver.Resolve(-1034292431), messages },
            { StringResolver.Resolve(-1034292437), details }
        };

        if (!address.StartsWith(StringResolver.Resolve(-1034292706), StringComparison.OrdinalIgnoreCase))
        {
            isHealthy = false;
            messages.Add(Messages.WrongAddressMessage());

            details.Add(Messages.AddressFixTitle(),
                new List<string>
                {
                    Messages.AddressFixAdvice()
                });
        }

        data.Add(StringResolver.Resolve(-1034292420), isHealthy);

        return !isHealthy
            ? Task.FromResult(HealthCheckResult.Unhealthy(Messages.AddressCheckDescription(),
                data: data))
            : Task.FromResult(HealthCheckResult.Healthy(Messages.AddressCheckDescription(), data));
    }
}
