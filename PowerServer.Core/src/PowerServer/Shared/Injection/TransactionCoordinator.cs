/*
 * Creates registry transactions and ends them by rollback or commit, turning exceptions into
 * failed TransactionResults. CreateTransactionAsync resolves the connection through
 * ResolveConnectionAsync and opens a registry entry reported as Active. RollbackAsync and
 * CommitAsync follow the same order: fetch the entry, report a stored failure, and skip inactive
 * transactions. They then perform the operation and either keep a long connection under the same
 * id, or remove the entry and, when the flag is set, open a fresh transaction.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using PowerServer.Core;

namespace PowerServer.Shared.Injection
{
    internal sealed partial class TransactionCoordinator
    {
        /// <summary>
        /// As in InitializeConnectionAsync, userName and password fill the environment and
        /// connectionString positions of ResolveConnectionAsync; the connectionString parameter
        /// goes only to the registry.
        /// </summary>
        public async Task<TransactionResult> CreateTransactionAsync(
            string connectionString,
            string server,
            string database,
            string userName,
            string password,
            RequestConnectTransaction request,
            CancellationToken cancelToken
        )
        {
            try
            {
                var resolution = await ResolveConnectionAsync(server, database, userName, password, request, cancelToken);

                TransactionId transactionId = await _contextRegistry.OpenAsync(
                    connectionString,
                    server,
                    database,
                    userName,
                    resolution.GetConnectionName(),
                    resolution.DbParm,
                    false,
                    resolution.UseRequestSettings(),
                    cancelToken);

                return new TransactionResult(true, transactionId, TransactionStatus.Active);
            }
            catch (Exception ex)
            {
                // No transaction was opened, so the failure carries a null id.
                return CreateFailedResult(TransactionStatus.FailedCreate, ex, (TransactionId)null);
            }
        }

        /// <summary>
        /// rollbackOnFailure does two jobs: it turns an entry already marked failed into a
        /// FailedRollback report, and after a rollback it opens a replacement transaction.
        /// </summary>
        public async Task<TransactionResult> RollbackAsync(
            string connectionString,
            TransactionId transactionId,
            bool rollbackOnFailure,
            CancellationToken cancelToken
        )
        {
            try
            {
                var context = await _contextRegistry.GetEntryAsync(transactionId, cancelToken);

                // A failed entry is not rolled back. If it has a request model, a new transaction
                // is opened from it and reported under the new id; otherwise the original id is
                // used. Either way the entry's stored exception is reported.
                if (!context.IsSuccess && rollbackOnFailure)
                {
                    if (context.GetRequestModel() != null)
                    {
                        transactionId = await _contextRegistry.OpenAsync(connectionString, context.GetRequestModel(), cancelToken);
                    }
                    return CreateFailedResult(TransactionStatus.FailedRollback, context.FailedException, transactionId);
                }

                // When the IsActive check is false, nothing is rolled back and success is reported with
                // the current status.
                if (!context.GetTransactionModel().IsActive())
                {
                    return new TransactionResult(true, transactionId, context.GetTransactionModel().GetStatus());
                }

                // Success is judged from the model's status afterwards, not from a return value.
                await context.GetTransactionModel().RollbackAsync(cancelToken);

                if (context.GetTransactionModel().GetStatus() == TransactionStatus.Rollbacked)
                {
                    // Long connections keep their registry entry, so the same id is reported
                    // Active and nothing is removed.
                    if (context.GetRequestModel() != null && context.GetRequestModel().GetConfig().LongConnection)
                    {
                        return new TransactionResult(true, transactionId, TransactionStatus.Active);
                    }

                    if (_contextRegistry.Remove(transactionId))
                    {
                        if (rollbackOnFailure)
                        {
                            // Reopened from the removed model's connection settings; without the
                            // flag the removed id is returned.
                            transactionId = await _contextRegistry.OpenAsync(connectionString, context.GetTransactionModel().GetConnectionSettings(), cancelToken);
                        }
                        return new TransactionResult(true, transactionId, TransactionStatus.Active);
                    }
                }

                // Reached when the status is not Rollbacked or Remove returned false; the model's
                // current status is reported.
                return new TransactionResult(false, transactionId, context.GetTransactionModel().GetStatus())
                {
                    FailedException = new InvalidOperationException(Messages.cku())
                };
            }
            catch (Exception ex)
            {
                return CreateFailedResult(TransactionStatus.FailedRollback, ex, transactionId);
            }
        }

        public async Task<TransactionResult> CommitAsync(
            string connectionString,
            TransactionId transactionId,
            bool commitOnSuccess,
            CancellationToken cancelToken
        )
        {
            try
            {
                var context = await _contextRegistry.GetEntryAsync(transactionId, cancelToken);

                // Same shape as the rollback path, reported as FailedCommit.
                if (!context.IsSuccess && commitOnSuccess)
                {
                    if (context.GetRequestModel() != null)
                    {
                        transactionId = await _contextRegistry.OpenAsync(connectionString, context.GetRequestModel(), cancelToken);
                    }
                    return CreateFailedResult(TransactionStatus.FailedCommit, context.FailedException, transactionId);
                }

                // When the IsActive check is false, no commit is attempted and success is reported with
                // the current status.
                if (!context.GetTransactionModel().IsActive())
                {
                    return new TransactionResult(true, transactionId, context.GetTransactionModel().GetStatus());
                }

                await context.GetTransactionModel().CommitAsync(cancelToken);

                if (context.GetTransactionModel().GetStatus() == TransactionStatus.Committed)
                {
                    if (context.GetRequestModel() != null && context.GetRequestModel().GetConfig().LongConnection)
                    {
                        return new TransactionResult(true, transactionId, TransactionStatus.Active);
                    }

                    if (_contextRegistry.Remove(transactionId))
                    {
                        if (commitOnSuccess)
                        {
                            transactionId = await _contextRegistry.OpenAsync(connectionString, context.GetTransactionModel().GetConnectionSettings(), cancelToken);
                        }
                        return new TransactionResult(true, transactionId, TransactionStatus.Active);
                    }
                }

                // Unlike the rollback path, the status reported here is Committed whatever the
                // model's status is.
                return new TransactionResult(false, transactionId, TransactionStatus.Committed)
                {
                    FailedException = new InvalidOperationException(Messages.ckj())
                };
            }
            catch (Exception ex)
            {
                // Any exception from lookup, commit or reopening ends here, tagged FailedCommit.
                return CreateFailedResult(TransactionStatus.FailedCommit, ex, transactionId);
            }
        }
    }
}
