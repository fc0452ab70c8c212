/*
 * Health check that reports unhealthy when the license status is anything other than Valid. The
 * result data holds a message list, a map from check name to errors, and an IsHealthy flag.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

internal sealed class ServiceHealthCheck : IHealthCheck
{
    #region [ Fields ]

    private readonly ISettingsWriter _settingsWriter;

    #endregion

    #region [ Ctors ]

    public ServiceHealthCheck(ISettingsWriter settingsWriter)
    {
        _settingsWriter = settingsWriter;
    }

    #endregion

    #region [ Implements Interface IHealthCheck ]

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var isHealthy = true;

        var messages = new List<string>();
        var nameAndErrors = new Dictionary<string, IList<string>>();
        // The dictionary holds the lists themselves, so entries added to them below still appear
        // in the data.
        var resultData = new Dictionary<string, object>
        {
            { "Message", messages },
            { "Errors", nameAndErrors }
        };

        if (_settingsWriter.GetLicenseStatus() != LicenseStatus.Valid)
        {
            isHealthy = false;

            messages.Add(_settingsWriter.Prefix());

            var currentError = new List<string>();
            // A null error message is stored as an empty string.
            currentError.Add(Messages.ObviousError() ?? string.Empty);
            nameAndErrors.Add(Messages.LicenseValidation(), currentError);
        }

        // Both outcomes carry the same description and data; only the status differs.
        resultData.Add("IsHealthy", isHealthy);
        if (isHealthy)
        {
            return Task.FromResult(HealthCheckResult.Healthy(Messages.HealthDescription(), resultData));
        }

        return Task.FromResult(HealthCheckResult.Unhealthy(Messages.HealthDescription(), data: resultData));
    }

    #endregion
}
