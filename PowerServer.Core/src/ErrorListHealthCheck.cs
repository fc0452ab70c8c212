using Microsoft.Extensions.Diagnostics.HealthChecks;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

internal sealed partial class ErrorListHealthCheck : IHealthCheck
{
    /// <summary>
    /// Reports Unhealthy whenever GetErrors returns any entry; the data payload always carries
    /// Exception, Data and Success keys so callers can read the same shape either way.
    /// </summary>
    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var data = new Dictionary<string, object>
        {
            { "Exception", new List<string>() },
            { "Data", new Dictionary<string, IList<string>>() }
        };

        var errors = GetErrors();
        // An empty error list is the only success case.
        var isSuccess = !errors.Any();

        if (!isSuccess)
        {
            // The message and detail texts are built separately but hold the same lines: the
            // driver heading, then one error per line.
            var messageValue = new StringBuilder(Messages.DriversInformation)
                .AppendLine();

            var detailValue = new StringBuilder(Messages.DriversInformation)
                .AppendLine();

            foreach (var error in errors)
            {
                messageValue.AppendLine(error);
                detailValue.AppendLine(error);
            }

            (data["Exception"] as List<string>).Add(messageValue.ToString());
            (data["Data"] as Dictionary<string, IList<string>>).Add(Messages.DriversNames, new List<string> { detailValue.ToString() });
        }

        // Success is added after the error entries, so it is present in both outcomes.
        data.Add("Success", isSuccess);

        if (!isSuccess)
            return Task.FromResult(HealthCheckResult.Unhealthy(Messages.DriversChecked, data: data));

        return Task.FromResult(HealthCheckResult.Healthy(Messages.DriversChecked, data: data));
    }

    private sealed class HealthCheckState
    {
        private readonly bool _success;
        private readonly IList<string> _errors;
    }
}
