/*
 * Resolves which connection a connect request should use, test-opens it, and reports the result as
 * a TransactionOutcome. ResolveConnectionAsync takes a connection name from the argument, then
 * from a key in the request's DBParm string, then from the configuration client's cache name. When
 * none of these gives a name, it falls back to the request's own database type and driver.
 * InitializeConnectionAsync builds a wrapper and context from that resolution, opens and closes
 * the connection as a probe, and fills the outcome. PrepareResultAsync creates a registry
 * transaction only after a successful probe.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;
using PowerServer.Core;

namespace PowerServer.Shared.Injection
{
    internal sealed partial class TransactionCoordinator
    {
        private readonly ILogger _logger;
        private readonly IDataContextFactory _contextFactory;
        private readonly IPowerServerConfigurationClient _configurationClient;
        /// <summary>
        /// Holds open transaction entries; the TransactionId returned by its OpenAsync is the key
        /// for later lookup, property updates and removal.
        /// </summary>
        private readonly ContextRegistry _contextRegistry;
        private readonly TransactionalExecutor _executor;

        public TransactionCoordinator(ContextRegistry contextRegistry, TransactionalExecutor executor, ILoggerFactory loggerFactory, IDataContextFactory contextFactory, IPowerServerConfigurationClient configurationClient)
        {
            _configurationClient = configurationClient;
            _contextFactory = contextFactory;
            _logger = LoggerFactoryHelper.CreateLogger(loggerFactory);
            _contextRegistry = contextRegistry;
            _executor = executor;
        }

        /// <summary>
        /// Calls the configuration client at most twice: once for a cache name when no name is
        /// supplied, and once for the connection entry unless the fallback path is taken.
        /// </summary>
        private async Task<ConnectionResolution> ResolveConnectionAsync(
            string server,
            string database,
            string environment,
            string connectionString,
            RequestConnectTransaction request,
            CancellationToken cancelToken
        )
        {
            var resolution = new ConnectionResolution();
            // Stays false unless every source of a connection name comes up blank.
            resolution.SetUseRequestSettings(false);

            // A non-blank argument wins; otherwise the parsed DBParm key is read, and its out
            // argument overwrites connectionString. A key that is present but blank counts as
            // found, so no cache lookup runs.
            if (string.IsNullOrWhiteSpace(connectionString)
                && !StringTruncator.ParseDbParm(request.DBParmString).TryGetValue(StringResolver.ffg(-1034314901), out connectionString))
            {
                connectionString = await _configurationClient.GetCacheNameAsync(server, database, cancelToken);

                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    // No source gave a name, so the request's own settings are used; the warning
                    // logs the server and database involved.
                    resolution.SetUseRequestSettings(true);
                    _logger.LogWarning(
                        $"{StringResolver.ffg(-1034314917)}{StringResolver.ffg(-1034314513)}{server}{StringResolver.ffg(-1034296464)}{StringResolver.ffg(-1034314553)}{database}");
                }
            }

            RalmeLia.Data.DatabaseType databaseType;
            string odbcDriver;

            if (resolution.UseRequestSettings())
            {
                var defaults = FilterHelpers.GetDatabaseTypeAndDriver(request);
                databaseType = defaults.Item1;
                odbcDriver = defaults.Item2;
            }
            else
            {
                // The dynamic-connection flag is only recorded on this path, so it stays false in
                // the fallback.
                var connection = await _configurationClient.GetConnectionAsync(environment, connectionString, cancelToken);
                databaseType = connection.Configuration.ConnectionType;
                odbcDriver = connection.Configuration.OdbcDriver;
                resolution.SetDynamicConnection(connection.Configuration.DynamicConnection);
            }

            resolution.SetConnectionName(connectionString);
            // DbParm combines the request with whichever type and driver were chosen above.
            resolution.DbParm = DelegateCache.CreateDbParm(request, databaseType, odbcDriver);

            return resolution;
        }

        /// <summary>
        /// Probes the connection without keeping it and never throws: any failure ends up in the
        /// outcome with SqlDbCode -1. IsSuccess starts false, so only a successful open sets it.
        /// </summary>
        public async Task<TransactionOutcome> InitializeConnectionAsync(
            string server,
            string database,
            string userName,
            string password,
            RequestConnectTransaction request,
            CancellationToken cancelToken
        )
        {
            var outcome = new TransactionOutcome(false);

            try
            {
                // userName and password are passed in the environment and connectionString
                // positions of ResolveConnectionAsync.
                var resolution = await ResolveConnectionAsync(server, database, userName, password, request, cancelToken);
                var application = await _configurationClient.GetApplicationAsync(server, cancelToken);

                var wrapper = new TransactionWrapper(server, database, userName, resolution.GetConnectionName(), resolution.DbParm, resolution.UseRequestSettings());
                // The application's transaction-exception setting, looked up by server, becomes
                // the wrapper's rollback-on-exception rule.
                wrapper.SetRollbackOnException(application.Configuration.Transaction.TransactionException);

                // The context is built from the wrapper. The driver and the transaction name
                // are copied into the outcome before opening, so they are reported even if the
                // open fails.
                var context = await _contextFactory.CreateAsync((ConnectionRequest)wrapper, cancelToken);

                outcome.SetDriver(wrapper.GetConfig()?.Driver);
                outcome.TransactionName = wrapper.GetTransactionName();
                outcome.SetDynamicConnection(resolution.IsDynamicConnection());
                outcome.SetUseRequestSettings(resolution.UseRequestSettings());

                try
                {
                    // OpenAsync reports success as a bool; false takes the else branch without any
                    // exception.
                    if (await context.CurrentConnection.OpenAsync(cancelToken))
                    {
                        outcome.SetCanConnect(true);
                        outcome.IsSuccess = true;
                        outcome.SetDelimitIdentifier(wrapper.GetConfig().DelimitIdentifier);
                        outcome.SetOjSyntax(wrapper.GetConfig().OJSyntax);

                        if (string.IsNullOrEmpty(outcome.Ojsyntax))
                        {
                            outcome.SetOjSyntax(GetDefaultOjSyntax(context.ContextOptions.DatabaseType));
                        }

                        // Yields 1 only for Oracle and 0 for every other type.
                        outcome.SetCaseConversion(context.ContextOptions.DatabaseType == RalmeLia.Data.DatabaseType.Oracle ? 1 : 0);
                        // For Odbc the wrapper's driver name is reported; for all
                        // others, the enum name of the type.
                        outcome.SetDriver(context.ContextOptions.DatabaseType == RalmeLia.Data.DatabaseType.Odbc
                            ? wrapper.GetConfig()?.Driver
                            : context.ContextOptions.DatabaseType.ToString());
                    }
                    else
                    {
                        // A false open is reported like an error: code -1 with a fixed message,
                        // and CanConnect stays false.
                        outcome.SqlDbCode = -1;
                        outcome.SqlErrText = StringResolver.ffg(-1034314690);
                    }
                }
                finally
                {
                    // Closes the probe whether the open succeeded, returned false or threw; an
                    // exception from OpenAsync reaches the outer catch only after this close.
                    context.CurrentConnection.Close();
                }
            }
            catch (Exception ex)
            {
                // Also catches failures from resolution, configuration lookups and context
                // creation. Fields set before the failure, such as the driver and transaction
                // name, remain in the outcome.
                outcome.FailedException = ex;
                outcome.SqlDbCode = -1;
                outcome.SqlErrText = ex.Message;
            }

            return outcome;
        }

        /// <summary>
        /// When the probe could not connect, its outcome is returned as is; otherwise a registry
        /// transaction is created and merged into the same outcome.
        /// </summary>
        public async Task<TransactionOutcome> PrepareResultAsync(
            string connectionString,
            string server,
            string database,
            string userName,
            string password,
            RequestConnectTransaction request,
            CancellationToken cancelToken
        )
        {
            var outcome = await InitializeConnectionAsync(server, database, userName, password, request, cancelToken);

            if (outcome.CanConnect)
            {
                var result = await CreateTransactionAsync(connectionString, server, database, userName, password, request, cancelToken);

                // Final success comes from the creation result, so a good probe followed by a
                // failed creation ends with IsSuccess false.
                outcome.IsSuccess = result.IsSuccess;

                if (result.IsSuccess)
                {
                    outcome.SetTransactionId(result.TransactionId());
                    outcome.SetTransactionStatus(result.TransactionStatus());
                }
                else
                {
                    outcome.SqlDbCode = result.SqlDbCode;
                    outcome.SqlErrText = result.SqlErrText;
                    outcome.FailedException = result.FailedException;
                    // Cleared so callers see the request as not connected even though the probe
                    // opened.
                    outcome.SetCanConnect(false);
                }
            }

            return outcome;
        }

        /// <summary>
        /// Applies the parameters to the registry entry and returns the status it reports; any
        /// exception becomes a failed result tagged Running with the same id.
        /// </summary>
        public async Task<TransactionResult> GetStatusAsync(
            TransactionId transactionId,
            IDictionary<string, object> parameters,
            CancellationToken cancelToken
        )
        {
            try
            {
                TransactionStatus status = await _contextRegistry.SetPropertiesAsync(transactionId, parameters, cancelToken);

                return new TransactionResult(true, transactionId, status);
            }
            catch (Exception ex)
            {
                return CreateFailedResult(TransactionStatus.Running, ex, transactionId);
            }
        }

        private sealed partial class ConnectionResolution
        {
            private ConnectionHolder _connectionHolder;
            /// <summary>
            /// True only when no connection name was found and the request's own type and driver
            /// are used.
            /// </summary>
            private bool _useRequestSettings;
            private bool _dynamicConnection;
            private string _connectionName;
        }
    }
}
