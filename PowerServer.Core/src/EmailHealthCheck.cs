using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Options;
using PowerServer.Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

internal sealed class EmailHealthCheck : IHealthCheck
{
    private readonly IOptionsMonitor<PowerServerOptions> _options;

    public EmailHealthCheck(IOptionsMonitor<PowerServerOptions> options) => _options = options;

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var exception = new List<string>();
        var data = new Dictionary<string, IList<string>>();

        // Passes when no SMTP server is configured, or when one is set and SSL is on; a server
        // without SSL is the only failing case.
        var isSuccess = string.IsNullOrWhiteSpace(_options.CurrentValue.EmailOptions.SmtpServerAddress) || _options.CurrentValue.EmailOptions.SmtpServerSsl;

        var healthCheckResponse = new Dictionary<string, object>
        {
            { "Success", isSuccess },
            { "Exception",  exception },
            { "Data",  data }
        };

        // On failure, the response gets one exception message and a help entry holding the spec
        // text and the link text, in that order.
        if (!isSuccess)
        {
            exception.Add(Messages.EmailValidationFailed);
            data.Add(Messages.EmailHelpLink, new List<string> { Messages.EmailHelpLinkSpec, Messages.EmailHelpLinkURL });
        }

        if (!isSuccess)
            return Task.FromResult(HealthCheckResult.Unhealthy(Messages.EmailAvailable, data: healthCheckResponse));

        return Task.FromResult(HealthCheckResult.Healthy(Messages.EmailAvailable, data: healthCheckResponse));
    }
}
