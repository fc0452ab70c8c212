/*
 * Probes each configured database connection and reports health, with a data dictionary of
 * per-connection lines and hint lists. The connection groups from the configuration client are
 * flattened. Dynamic ones are only listed by cache name. Each other one is opened on a copy with
 * reset timeouts, runs the select from GetSelectDbTimeStmt under a stopwatch and adds a
 * description line. The check turns unhealthy when a select takes longer than its allowed
 * milliseconds or when opening fails. Status and two hint lists are added last, and the same
 * dictionary goes out with either result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Diagnostics.HealthChecks;

using PowerServer.Core;

using RalmeLia.Data;

internal sealed partial class ConnectionHealthCheck : IHealthCheck
{
    private readonly IDataContextFactory _dataContextFactory;
    private readonly IPowerServerConfigurationClient _powerServerConfigurationClient;

    public ConnectionHealthCheck(IDataContextFactory dataContextFactory, IPowerServerConfigurationClient powerServerConfigurationClient)
    {
        _powerServerConfigurationClient = powerServerConfigurationClient;
        _dataContextFactory = dataContextFactory;
    }

    public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = new CancellationToken())
    {
        var dbConnectionConfigurations = await _powerServerConfigurationClient.GetConnectionsAsync(cancellationToken);
       
        var dbConnectionCollector = new List<string>();
        var dynamicConnectionCollector = new Dictionary<string, IList<string>>();
        // The dictionary holds references to both collections, so lines added to them during the
        // loop show up in the returned data.
        var data = new Dictionary<string, object>
        {
            { "ActiveConnections", dbConnectionCollector },
            { "DynamicConnections", dynamicConnectionCollector }
        };

        var healthCheckResult = true;

        foreach (var connConfigItem in dbConnectionConfigurations.SelectMany(p => p.Items))
        {
            if (connConfigItem.Configuration.DynamicConnection)
            {
                // Dynamic connections are not opened here, so they cannot make the check fail.
                dbConnectionCollector.Add(string.Format(Messages.ActiveCacheConnectionDescription, connConfigItem.CacheName));
            }
            else
            {
                // The default timeouts are set on the clone, not on the configuration item
                // returned by the client.
                var conn = connConfigItem.Configuration.Clone();
                conn.CommandTimeout = ConnectionConfiguration.DEFAULTCOMMANDTIMEOUT;
                conn.ConnectionTimeout = ConnectionConfiguration.DEFAULTCONNECTIONTIMEOUT;

                var datacontext = _dataContextFactory.Create(conn);

                try
                {
                    await datacontext.CurrentConnection.OpenAsync(cancellationToken);

                    try
                    {
                        var stopWatch = new System.Diagnostics.Stopwatch();

                        var sql = GetSelectDbTimeStmt(datacontext.ContextOptions);

                        // The stopwatch starts after the open, so only the select is timed.
                        stopWatch.Start();

                        await datacontext.SqlExecutor.SelectAsync<DynamicModel>(sql.selectStmt);

                        stopWatch.Stop();

                        dbConnectionCollector.Add(string.Format(Messages.ActiveConnectionDescription, connConfigItem.CacheName, sql.selectStmt, stopWatch.ElapsedMilliseconds, sql.timeWaitMs) ?? string.Empty);

                        // Example: an allowed 500 ms with a select taking 620 ms marks the check
                        // unhealthy, while exactly 500 ms still passes.
                        if (sql.timeWaitMs < stopWatch.ElapsedMilliseconds)
                        {
                            healthCheckResult = false;
                        }

                        await datacontext.CurrentConnection.CloseAsync();
                    }
                    catch (Exception ex)
                    {
                        // A failing select adds its message and closes the connection, and this
                        // branch leaves healthCheckResult as it is.
                        dbConnectionCollector.Add(ex.Message);

                        await datacontext.CurrentConnection.CloseAsync();
                    }
                }
                catch (Exception ex)
                {
                    // Reached when opening fails, or when CloseAsync in the inner handler throws;
                    // either case adds the message and fails the check.
                    dbConnectionCollector.Add(ex.Message);
                    healthCheckResult = false;
                }
            }
        }

        data.Add("Status", healthCheckResult);

        var connectionCollector = new List<string>
        {
            Messages.DbConnectionHintMessage1,
            Messages.DbConnectionHintMessage2
        };

        // The DynamicConnections entry receives only these two fixed hint lists, each under its
        // own header.
        dynamicConnectionCollector.Add(Messages.DbConnectionHint, connectionCollector);

        var serverCollector = new List<string>
        {
            Messages.DbConnectionHintMessage3,
            Messages.DbConnectionHintMessage5,
            Messages.DbConnectionHintMessage4
        };

        dynamicConnectionCollector.Add(Messages.HealthChecksUIProbeHeader, serverCollector);

        return healthCheckResult
          ? HealthCheckResult.Healthy(Messages.ConnectionContextValueListenerHealthCheckDescription, data)
          : HealthCheckResult.Unhealthy(Messages.ConnectionContextValueListenerHealthCheckDescription, data: data);
    }
}
