/*
 * Reports health from the EncryptedSensitiveData option. With the option on, the check is
 * Unhealthy and adds one message to data and one tag holding two messages. With it off, the check
 * is Healthy and both collections stay empty.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Options;
using PowerServer.Core;

internal sealed class SensitiveDataHealthCheck : IHealthCheck
{
    private readonly IOptionsMonitor<PowerServerOptions> optionsMonitor;
    public SensitiveDataHealthCheck(IOptionsMonitor<PowerServerOptions> optionsMonitor)
    {
        this.optionsMonitor = optionsMonitor;
    }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var data = new List<string>();
        var tags = new Dictionary<string, IList<string>>();
        // The properties hold the list and the dictionary by reference, so entries added below
        // show up in the reported data.
        var properties = new Dictionary<string, object>
        {
            { "data", data },
            { "isEncryptedSensitiveData", !this.optionsMonitor.CurrentValue.EncryptedSensitiveData },
            { "tags", tags },
        };
        if (this.optionsMonitor.CurrentValue.EncryptedSensitiveData)
        {
            data.Add(Messages.SensitiveData());
            var encryptedSensitiveData = new List<string>();
            encryptedSensitiveData.Add(Messages.PropertyValue());
            encryptedSensitiveData.Add(Messages.PropertyName());
            tags.Add(Messages.EncryptedSensitiveData(), encryptedSensitiveData);
        }
        // The Unhealthy result passes null for the exception and still carries the properties.
        return this.optionsMonitor.CurrentValue.EncryptedSensitiveData ? Task.FromResult(HealthCheckResult.Unhealthy(Messages.HealthCheckName(), null, properties)) : Task.FromResult(HealthCheckResult.Healthy(Messages.HealthCheckName(), properties));
    }
}
