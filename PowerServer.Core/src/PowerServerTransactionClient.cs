/*
 * Exposes the transaction coordinator through the transaction client interface. It lists all
 * transactions, returns a session's request SQL, and rolls back one transaction. The two queries
 * run synchronously and are wrapped in completed tasks, so their cancellation tokens are never
 * consulted.
 */
using global::System.Threading.Tasks;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(IPowerServerTransactionClient))]
internal sealed class PowerServerTransactionClient : IPowerServerTransactionClient
{
    private readonly TransactionCoordinator _transactionCoordinator;

    public PowerServerTransactionClient(TransactionCoordinator transactionCoordinator)
    {
        _transactionCoordinator = transactionCoordinator;
    }

    public Task<IEnumerable<TransactionQueryResult>> GetAllAsync(CancellationToken cancellationToken)
    {
        return Task.FromResult(_transactionCoordinator.GetAllTransactions());
    }

    public Task<IEnumerable<TransactionSqlResult>> GetRequestSqlAsync(string sessionId, CancellationToken cancellationToken)
    {
        return Task.FromResult(_transactionCoordinator.GetRequestSql(sessionId));
    }

    public async Task<TransactionRollbackResult> RollbackAsync(string sessionId, string transId, CancellationToken cancellationToken)
    {
        // The string id is wrapped as a TransactionId for the coordinator, while the reply echoes
        // back the caller's original string.
        var transactionId = new TransactionId(transId);
        // Rollback goes through RollbackAfterServerCrashAsync, and its error code and SQL error
        // text are copied into the reply.
        var rollbackResult = await _transactionCoordinator.RollbackAfterServerCrashAsync(sessionId, transactionId, cancellationToken);
        return new TransactionRollbackResult
        {
            SessionId = sessionId,
            TransactionId = transId,
            ErrorCode = rollbackResult.ErrorCode,
            SqlErrText = rollbackResult.SqlErrText
        };
    }
}
