/*
 * Wraps a DbTransaction bound to an IAdoDbConnection and checks that both use the same connection.
 * Commit and rollback run on the inner transaction and then detach it from the connection. They
 * also call the connection's Close once and dispose the inner transaction when it is owned.
 * Dispose does the same clean-up without committing or rolling back. Exceptions recorded through
 * LogException block Commit.
 */
using RalmeLia.Commons;
using RalmeLia.Data.Properties;

namespace RalmeLia.Data;

public class AdoDbTransaction : IAdoDbTransaction
{
    /// <summary>
    /// Filled by LogException; a non-empty list makes Commit throw the exceptions as one
    /// AggregateException instead of committing.
    /// </summary>
    private readonly ICollection<Exception> _exceptions;
    private readonly IAdoDbConnection _adoDbConnection;
    private readonly System.Data.Common.DbTransaction _dbTransaction;
    private readonly bool _transactionOwned;
    /// <summary>
    /// Ensures the connection's Close runs at most once, even when Dispose follows Commit or
    /// Rollback.
    /// </summary>
    private bool _connectionClosed;
    private bool _disposed;

    public virtual Guid TransactionId { get; } = Guid.NewGuid();

    public AdoDbTransaction(
        IAdoDbConnection connection, System.Data.Common.DbTransaction transaction, bool transactionOwned)
    {
        Check.NotNull(connection, nameof(connection));
        Check.NotNull(transaction, nameof(transaction));

        // A reference comparison; reading DbConnection here also creates a lazily built
        // connection.
        if (connection.DbConnection != transaction.Connection)
        {
            throw new InvalidOperationException("Transaction associated with different connection.");
        }

        _adoDbConnection = connection;
        _dbTransaction = transaction;
        _transactionOwned = transactionOwned;
        _exceptions = new List<Exception>();
    }

    public virtual System.Data.Common.DbTransaction DbTransaction => _dbTransaction;

    public virtual void Commit()
    {
        try
        {
            // When this throws, ClearTransaction is skipped, so the transaction stays current and
            // can still be rolled back or disposed.
            if (_exceptions.Count > 0)
            {
                throw new AggregateException(_exceptions);
            }

            _dbTransaction.Commit();
            TrackLogger.LogInformation(Resource.DATABASE_TRANSACTION_COMMITTED);
        }
        catch
        {
            throw;
        }

        ClearTransaction();
    }

    public virtual void Rollback()
    {
        try
        {
            _dbTransaction.Rollback();
            TrackLogger.LogInformation(Resource.DATABASE_TRANSACTION_ROLLEDBACK);
        }
        catch
        {
            throw;
        }

        ClearTransaction();
    }

    public virtual Task CommitAsync()
    {
        return CommitAsync(default);
    }

    public virtual async Task CommitAsync(CancellationToken cancellationToken)
    {
        try
        {
            if (_exceptions.Count > 0)
            {
                throw new AggregateException(_exceptions);
            }

            await _dbTransaction.CommitAsync(cancellationToken);
            TrackLogger.LogInformation(Resource.DATABASE_TRANSACTION_COMMITTED);

            ClearTransaction();
        }
        catch
        {
            throw;
        }
    }

    public virtual Task RollbackAsync()
    {
        return RollbackAsync(default);
    }

    public virtual async Task RollbackAsync(CancellationToken cancellationToken)
    {
        try
        {
            await _dbTransaction.RollbackAsync(cancellationToken);
            TrackLogger.LogInformation(Resource.DATABASE_TRANSACTION_ROLLEDBACK);
            ClearTransaction();
        }
        catch
        {
            throw;
        }
    }

    public virtual void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        ClearTransaction();
    }

    internal void LogException(Exception? exception)
    {
        _exceptions.Add(exception!);
    }

    private void ClearTransaction()
    {
        // The connection's current transaction is detached before Close, so the connection can
        // begin a new one afterwards.
        _exceptions.Clear();
        _adoDbConnection.UseTransaction(null);

        if (!_connectionClosed)
        {
            _connectionClosed = true;
            _adoDbConnection.Close();
        }

        // Only transactions begun by the connection are disposed; ones passed to UseTransaction
        // stay with the caller.
        if (_transactionOwned)
        {
            _dbTransaction.Dispose();
        }
    }
}
