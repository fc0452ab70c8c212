/*
 * Probes two endpoint names in turn and records the outcome in settings. It writes a health status
 * plus a SourceKey built from the name that answered, or from the probe error when neither did.
 * Which names are probed depends on a configuration value read when a reporter is constructed. The
 * four names are static, so each construction can overwrite the values that every other instance
 * and reader sees.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Shared;

[Injection(typeof(IDiagnosticsService))]
internal sealed class HealthStatusReporter : IDiagnosticsService
{
    private readonly ConnectivityClient connectivityClient;
    private readonly ISettingsWriter settingsWriter;

    static internal string PrimaryKeyName = StringResolver.Resolve(-1034316759);
    static internal string SecondaryKeyName = StringResolver.Resolve(-1034316685);
    static internal string TertiaryKeyName = StringResolver.Resolve(-1034316707);
    static internal string QuaternaryKeyName = StringResolver.Resolve(-1034316378);

    public HealthStatusReporter(ConnectivityClient client, ISettingsWriter writer, Microsoft.Extensions.Configuration.IConfiguration configuration)
    {
        connectivityClient = client;
        settingsWriter = writer;

        // The second branch changes only the first two names; with any other configuration value
        // all four keep their initial values.
        if (configuration[StringResolver.Resolve(-1034316828)] == StringResolver.Resolve(-1034316840))
        {
            PrimaryKeyName = StringResolver.Resolve(-1034316859);
            SecondaryKeyName = StringResolver.Resolve(-1034317037);
            TertiaryKeyName = StringResolver.Resolve(-1034316959);
            QuaternaryKeyName = StringResolver.Resolve(-1034316978);
        }
        else if (configuration[StringResolver.Resolve(-1034316828)] == StringResolver.Resolve(-1034316641))
        {
            PrimaryKeyName = StringResolver.Resolve(-1034316661);
            SecondaryKeyName = StringResolver.Resolve(-1034316584);
        }
    }

    public async Task<SessionHolder> ReportHealthAsync(CancellationToken cancellationToken)
    {
        ValueHolder<string> result = await ResolveValueAsync(PrimaryKeyName, SecondaryKeyName, cancellationToken);

        // On success the resolved name is passed as both SourceKey arguments; on failure the key
        // is built from the error alone.
        if (result.IsSucceeded())
        {
            settingsWriter.Set(HealthStatus.Healthy);
            settingsWriter.Set(new SourceKey(result.GetValue(), result.GetValue()));
        }
        else
        {
            settingsWriter.Set(HealthStatus.Unhealthy);
            settingsWriter.Set(new SourceKey(result.Error));
        }

        return result;
    }

    private async Task<ValueHolder<string>> ResolveValueAsync(string primaryKey, string secondaryKey,
        CancellationToken cancellationToken)
    {
        SessionHolder session = await connectivityClient.ProbeEndpointAsync(primaryKey, cancellationToken);

        if (session.IsSucceeded())
        {
            return new ValueHolder<string>(primaryKey);
        }

        // The secondary name is probed only when the primary one fails, so a healthy primary costs
        // a single probe.
        session = await connectivityClient.ProbeEndpointAsync(secondaryKey, cancellationToken);

        if (session.IsSucceeded())
        {
            return new ValueHolder<string>(secondaryKey);
        }

        // On failure the value is empty and the error comes from the secondary probe; the primary
        // probe's error is not kept.
        ValueHolder<string> failed = new ValueHolder<string>(string.Empty);
        failed.Set(false);
        failed.Set(session.GetError());

        return failed;
    }
}
