/*
 * Reports whether every cloud transaction in the configured applications has a connection group
 * whose CacheGroup equals the transaction's cache name. It loads applications and connections from
 * the configuration client. It adds one formatted error for each unmatched cache name, and if any
 * are missing it adds two report-problem messages under a connection key. The result is Unhealthy
 * if anything failed and Healthy otherwise, and both carry the same data dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;

internal sealed class ConfigurationHealthCheck2 : IHealthCheck
{
    private readonly IPowerServerConfigurationClient configurationClient;

    public ConfigurationHealthCheck2( IPowerServerConfigurationClient configurationClient )
    {
        this.configurationClient = configurationClient;
    }

    public async Task<HealthCheckResult> CheckHealthAsync( HealthCheckContext context, CancellationToken cancellationToken = default )
    {
        bool wasSuccessful = true;
        // The list and dictionary go into the data before they are filled, so entries added later
        // show in the result through these same references.
        var emptyList = new List<string>();
        var emptyDictionary = new Dictionary<string, IList<string>>();
        var data = new Dictionary<string, object>
        {
            { Resources.PowerServerHealthCheck_ErrorsKey, emptyList },
            { Resources.PowerServerHealthCheck_ProblemsKey, emptyDictionary }
        };

        var configurationAppGroups = await this.configurationClient.GetApplicationsAsync( cancellationToken );
        var configurationConnectionGroups = await this.configurationClient.GetConnectionsAsync( cancellationToken );

        var tuples = configurationAppGroups.SelectMany( app => app.Configuration.CloudTransactions );

        foreach ( var trans in tuples )
        {
            // Matching uses exact string equality on CacheGroup. Each transaction is checked on
            // its own, so two transactions naming an unmatched cache "A" add two identical errors.
            var firstConnectionCacheId = configurationConnectionGroups.FirstOrDefault( cg => cg.CacheGroup == trans.Value.CacheName );

            if ( firstConnectionCacheId == null )
            {
                wasSuccessful = false;

                emptyList.Add( string.Format( Messages.PowerServerHealthCheck_Connection_FailedLoadCacheIdTemplate(), trans.Value.CacheName ) );
            }
        }

        data.Add( Resources.PowerServerHealthCheck_SuccessfulKey, wasSuccessful );

        if ( !wasSuccessful )
        {
            var values = new List<string>();

            // Null messages become empty strings, so the problem list never holds null.
            values.Add( Messages.PowerServerHealthCheck_Connection_LoadCacheDataFailed_ReportProblem1() ?? string.Empty );
            values.Add( Messages.PowerServerHealthCheck_Connection_LoadCacheDataFailed_ReportProblem2() ?? string.Empty );

            emptyDictionary.Add( Messages.PowerServerHealthCheck_ConnectionKey(), values );
        }

        var result = wasSuccessful
            ? HealthCheckResult.Healthy( Messages.PowerServerHealthCheck_Description(), data )
            : HealthCheckResult.Unhealthy( Messages.PowerServerHealthCheck_Description(), null, data );

        return result;
    }
}
