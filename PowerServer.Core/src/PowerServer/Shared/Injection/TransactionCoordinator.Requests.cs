using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PowerServer.Core;

namespace PowerServer.Shared.Injection
{
    // The request handler and the transaction client take it from the container.
    [PowerServer.Tools.Sdk.Injection]
    internal sealed partial class TransactionCoordinator
    {
        /// <summary>
        /// Runs a request on the transaction it names; a failure comes back as the request's
        /// result.
        /// </summary>
        public Task<ResultBase> ExecuteAsync(DynamicRequestBase request, CancellationToken cancelToken)
        {
            return _executor.ExecuteAsync(request, cancelToken);
        }

        /// <summary>
        /// Rolls back what the transaction has not committed and lets go of its connection.
        /// </summary>
        public TransactionResult Disconnect(TransactionId transactionId)
        {
            var context = _contextRegistry.GetContext(transactionId);
            if (context is null)
            {
                return CreateFailedResult(TransactionStatus.FailedRollback, new InvalidOperationException(string.Format(Localization.InvalidTransactionId(), transactionId)), transactionId);
            }
            try
            {
                var entry = _contextRegistry.GetEntryAsync(transactionId, CancellationToken.None).Result;
                if (entry.GetTransactionModel().IsActive())
                {
                    entry.GetTransactionModel().RollbackAsync(CancellationToken.None).GetAwaiter().GetResult();
                }
                return new TransactionResult(true, transactionId, TransactionStatus.Rollbacked);
            }
            catch (Exception ex)
            {
                return CreateFailedResult(TransactionStatus.FailedRollback, ex, transactionId);
            }
            finally
            {
                _contextRegistry.Remove(transactionId);
            }
        }

        public Task<TransactionResult> RollbackAfterServerCrashAsync(string sessionId, TransactionId transactionId, CancellationToken cancelToken)
        {
            return RollbackAsync(sessionId, transactionId, false, cancelToken);
        }

        public IEnumerable<TransactionQueryResult> GetAllTransactions()
        {
            return _contextRegistry.GetEntries().Select(entry => new TransactionQueryResult
            {
                SessionId = entry.GetContext().GetKey(),
                TransactionId = entry.GetContext().GetName().ToString(),
                Application = entry.GetRequestModel().GetApplicationName(),
                CacheName = entry.GetRequestModel().GetCacheName(),
                Status = entry.GetTransactionModel().GetStatus().ToString(),
                LastVisitTime = entry.GetTransactionModel().GetLastAccessTime(),
            }).ToList();
        }

        /// <summary>
        /// The statements the session's transactions have run.
        /// </summary>
        public IEnumerable<TransactionSqlResult> GetRequestSql(string sessionId)
        {
            return _contextRegistry.GetEntries()
                .Where(entry => entry.GetContext().GetKey() == sessionId)
                .SelectMany(entry => entry.GetTransactionModel().GetStatistics().RequestsStatistics
                    .Select(request => new TransactionSqlResult(entry.GetContext().GetName().ToString(), request.SqlStatement, request.SqlParameters)))
                .ToList();
        }

        private static TransactionResult CreateFailedResult(TransactionStatus status, Exception exception, TransactionId transactionId)
        {
            return new TransactionResult(false, transactionId, status)
            {
                FailedException = exception,
                SqlDbCode = -1,
                SqlErrText = exception?.Message
            };
        }

        /// <summary>
        /// The outer join syntax a connection uses when its settings name none.
        /// </summary>
        private static string GetDefaultOjSyntax(RalmeLia.Data.DatabaseType databaseType)
        {
            return databaseType == RalmeLia.Data.DatabaseType.Odbc ? "PB" : "ANSI";
        }

        private sealed partial class ConnectionResolution
        {
            /// <summary>
            /// The DBParm the connection is opened with.
            /// </summary>
            public IDBParm DbParm;

            /// <summary>
            /// Whether the client's own settings open the connection, no connection being configured.
            /// </summary>
            public bool UseRequestSettings() => _useRequestSettings;

            public void SetUseRequestSettings(bool useRequestSettings) => _useRequestSettings = useRequestSettings;

            public void SetDynamicConnection(bool dynamicConnection) => _dynamicConnection = dynamicConnection;

            public void SetConnectionName(string connectionName) => _connectionName = connectionName;

            public string GetConnectionName() => _connectionName;

            public bool IsDynamicConnection() => _dynamicConnection;
        }
    }
}
