/*
 * Health check on the email settings in the current PowerServerOptions. A missing recipient list,
 * sender account, sender password or SMTP address, or a zero port, each adds its own message. Any
 * such gap makes the result Unhealthy. The result data holds the list of messages, a suggestion
 * dictionary that is filled only on failure, and the health flag.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Options;
using PowerServer.Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

internal sealed class EmailConfigurationHealthCheck : IHealthCheck
{
    private readonly IOptionsMonitor<PowerServerOptions> powerOptionsMonitor;

    public EmailConfigurationHealthCheck(IOptionsMonitor<PowerServerOptions> powerOptionsMonitor)
    {
        this.powerOptionsMonitor = powerOptionsMonitor;
    }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var isHealthy = true;
        var descriptionList = new List<string>();
        var suggestionDictionary = new Dictionary<string, IList<string>>();
        // The list and the dictionary go into the result data while still empty. The checks below
        // fill them through the same references, so the returned data holds every message.
        var descriptionDictionary = new Dictionary<string, object>() { { StringResolver.Resolve(-1034292431), descriptionList }, { StringResolver.Resolve(-1034292437), suggestionDictionary } };

        // An empty recipient array counts as missing.
        if (powerOptionsMonitor.CurrentValue.EmailOptions.Recipients.Length < 1)
        {
            isHealthy = false;
            descriptionList.Add(Messages.EmailRecipientsMissing());
        }

        if (string.IsNullOrWhiteSpace(powerOptionsMonitor.CurrentValue.EmailOptions.SenderAccount))
        {
            isHealthy = false;
            descriptionList.Add(Messages.EmailSenderAccountMissing());
        }

        if (string.IsNullOrWhiteSpace(powerOptionsMonitor.CurrentValue.EmailOptions.SenderPassword))
        {
            isHealthy = false;
            descriptionList.Add(Messages.EmailSenderPasswordMissing());
        }

        if (string.IsNullOrWhiteSpace(powerOptionsMonitor.CurrentValue.EmailOptions.SmtpServerAddress))
        {
            isHealthy = false;
            descriptionList.Add(Messages.SmtpServerAddressMissing());
        }

        // A port of zero is taken as unset.
        if (powerOptionsMonitor.CurrentValue.EmailOptions.SmtpServerPort == 0)
        {
            isHealthy = false;
            descriptionList.Add(Messages.SmtpServerPortMissing());
        }

        // Suggestions are added only when at least one check failed, so a healthy result carries
        // an empty suggestion dictionary.
        if (!isHealthy)
        {
            var suggestionList = new List<string>();
            suggestionList.Add(Messages.EmailSettingsSuggestion());
            suggestionList.Add(Messages.EmailSettingsFollowUp());
            suggestionDictionary.Add(Messages.EmailSettingsSuggestionKey(), suggestionList);
        }

        // The flag is added after every check has run, so it reflects all of them.
        descriptionDictionary.Add(StringResolver.Resolve(-1034292420), isHealthy);

        if (!isHealthy)
        {
            // All checks run before this point, so one Unhealthy result reports every gap at once
            // and no exception is thrown.
            return Task.FromResult(HealthCheckResult.Unhealthy(Messages.EmailHealthCheckDescription(), null, descriptionDictionary));
        }

        return Task.FromResult(HealthCheckResult.Healthy(Messages.EmailHealthCheckDescription(), descriptionDictionary));
    }
}
