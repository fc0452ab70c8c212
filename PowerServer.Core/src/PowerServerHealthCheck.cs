using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Options;
using PowerServer.Core;

/// <summary>
/// Provides health check for PowerServer configuration.
/// </summary>
internal sealed partial class PowerServerHealthCheck : IHealthCheck
{
	private readonly IOptionsMonitor<PowerServerOptions> options;

	/// <summary>
	/// Initializes a new instance of the <see cref="PowerServerHealthCheck"/> class.
	/// </summary>
	/// <param name="options">The <see cref="IOptionsMonitor{TOptions}" /> of PowerServer options.</param>
	public PowerServerHealthCheck(IOptionsMonitor<PowerServerOptions> options)
	{
		this.options = options;
	}

	/// <summary>
	/// Determines whether the configuration is healthy.
	/// </summary>
	/// <param name="context">The <see cref="HealthCheckContext" />.</param>
	/// <param name="cancellationToken">The <see cref="CancellationToken" />.</param>
	/// <returns>The <see cref="Task{HealthCheckResult}"/>.</returns>
	public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
	{
		// Starts healthy and only a failed check clears it.
		bool healthy = true;

		var verificationErrors = new List<string>();
		var validationResults = new Dictionary<string, IList<string>>();
		// The lists are placed in the data map before they are filled, so entries added later
		// still appear in the report.
		var data = new Dictionary<string, object>
		{
			{ "VerificationErrors", verificationErrors },
			{ "Applications", validationResults }
		};

		// An empty or whitespace-only message counts as a pass, so only a real error text marks
		// the configuration unhealthy.
		var error = await ValidateMailClientConfigurationAsync(cancellationToken);

		if (!string.IsNullOrWhiteSpace(error))
		{
			healthy = false;
			verificationErrors.Add(error);
			// Both mail keys are added together on failure; a second call with the same keys in
			// one dictionary would throw, which holds because each check builds fresh collections.
			validationResults.Add(Messages.MailClientValidationKey(), new List<string> { Messages.MailClientValidationResult(), Messages.MailClientValidationDetail() });
			validationResults.Add(Messages.MailSettingsValidationKey(), new List<string> { Messages.MailSettingsValidationResult(), Messages.MailSettingsValidationDetail() });
		}

		// Healthy is added last so it reflects the outcome of every check above.
		data.Add("Healthy", healthy);
		var result = healthy
			? HealthCheckResult.Healthy(Messages.ConfigurationHealthDescription(), data)
			: HealthCheckResult.Unhealthy(Messages.ConfigurationHealthDescription(), null, data);

		return result;
	}
}
