/*
 * Wraps one ADO.NET DbConnection. The connection is either built lazily by a subclass from a
 * connection string or supplied by the caller. The wrapper counts outstanding Open calls, so
 * nested Open/Close pairs close the connection only on the last Close, and only if this wrapper
 * opened it. Transactions begun here open the connection first and are exposed through
 * CurrentTransaction; the transaction object clears that property through UseTransaction(null)
 * when it finishes. Dispose ends any current transaction and, for an owned connection, disposes it
 * and re-arms the lazy reference so a later call creates a fresh one.
 */
using System.Data;
using System.Data.Common;
using RalmeLia.Commons;
using RalmeLia.Data.Properties;
using System.ComponentModel;

namespace RalmeLia.Data;

public abstract class AdoDbConnection : IAdoDbConnection
{
    /// <summary>
    /// Set only by the connection-string constructor; when it is null, ConnectionString reads the
    /// string from the wrapped connection instead.
    /// </summary>
    private readonly string? _connectionString;
    private readonly LazyReference<DbConnection> _connection;
    private readonly bool _connectionOwned;
    /// <summary>
    /// Number of Open calls not yet matched by Close; it goes up even when the connection was
    /// already open.
    /// </summary>
    private int _openedCount;
    /// <summary>
    /// True only when the Open made at count zero actually opened the connection; that flag is what
    /// lets the final Close shut it, so a connection opened outside this wrapper is left open.
    /// </summary>
    private bool _openedInternally;
    private bool _disposed;

    protected abstract DbConnection CreateDbConnection();

    public virtual Guid ConnectionId { get; } = Guid.NewGuid();

    protected AdoDbConnection(string connectionString)
    {
        if (!string.IsNullOrWhiteSpace(connectionString))
        {
            _connectionString = connectionString;
            // CreateDbConnection is not called until the connection is first used, so constructing
            // the wrapper creates no connection.
            _connection = new LazyReference<DbConnection>(() => CreateDbConnection());
            _connectionOwned = true;
        }
        else
        {
            throw new InvalidOperationException("Invalid connection string.");
        }
    }

    protected AdoDbConnection(DbConnection dbConnection)
    {
        if (dbConnection != null)
        {
            _connection = new LazyReference<DbConnection>(() => dbConnection);
            _connectionOwned = false;
        }
        else
        {
            throw new InvalidOperationException("DbConnection is null.");
        }
    }

    public virtual string ConnectionString =>
        _connectionString ?? _connection.Value.ConnectionString;

    public virtual DbConnection DbConnection => _connection.Value;

    public virtual IAdoDbTransaction? CurrentTransaction { get; protected set; }

    public virtual IAdoDbTransaction BeginTransaction()
    {
        return BeginTransaction(IsolationLevel.Unspecified);
    }

    public virtual IAdoDbTransaction BeginTransaction(IsolationLevel isolationLevel)
    {
        // Only one transaction at a time; a second begin throws until the first is committed,
        // rolled back or disposed, each of which clears CurrentTransaction.
        if (CurrentTransaction != null)
        {
            throw new InvalidOperationException("Transaction already started.");
        }

        // This Open raises the open count, which keeps the connection open for the transaction's
        // life; the transaction calls Close when it finishes.
        Open();

        var dbTransaction = DbConnection.BeginTransaction(isolationLevel);
        // Passing true makes the transaction own the DbTransaction, so it is disposed when the
        // transaction is cleared.
        CurrentTransaction = new AdoDbTransaction(this, dbTransaction, true);
        return CurrentTransaction;
    }

    public virtual Task<IAdoDbTransaction> BeginTransactionAsync(
        CancellationToken cancellationToken = default)
    {
        return BeginTransactionAsync(IsolationLevel.Unspecified, cancellationToken);
    }

    public virtual async Task<IAdoDbTransaction> BeginTransactionAsync(
        IsolationLevel isolationLevel, CancellationToken cancellationToken = default)
    {
        if (CurrentTransaction != null)
        {
            throw new InvalidOperationException("Transaction already started.");
        }

        await OpenAsync(cancellationToken);

        var dbTransaction = DbConnection.BeginTransaction(isolationLevel);
        CurrentTransaction = new AdoDbTransaction(this, dbTransaction, true);
        return CurrentTransaction;
    }

    public virtual IAdoDbTransaction? UseTransaction(DbTransaction? transaction)
    {
        // Null detaches the current transaction without committing, rolling back or disposing it,
        // and the result is then always null.
        if (transaction == null)
        {
            if (CurrentTransaction != null)
            {
                CurrentTransaction = null;
            }

            return CurrentTransaction;
        }

        if (CurrentTransaction != null)
        {
            throw new InvalidOperationException("Transaction already started.");
        }

        // A caller-supplied transaction is not owned, so it is not disposed when cleared, and the
        // connection is not opened here.
        CurrentTransaction = new AdoDbTransaction(this, transaction, false);
        return CurrentTransaction;
    }

    public virtual bool Open()
    {
        // A Broken connection is closed first so that the Open below can reopen it.
        if (_connection.Value.State == ConnectionState.Broken)
        {
            _connection.Value.Close();
        }

        bool result = false;
        if (_connection.Value.State != ConnectionState.Open)
        {
            _connection.Value.Open();
            ExecuteDatabaseOption();

            result = true;
            if (_openedCount == 0)
            {
                _openedInternally = true;
            }
        }

        // Trace on a closed connection: Open, Open, Close, Close moves the count 1, 2, 1, 0, and
        // only the second Close shuts the connection and returns true.
        _openedCount++;
        return result;
    }

    public virtual Task<bool> OpenAsync()
    {
        return OpenAsync(default);
    }

    public virtual async Task<bool> OpenAsync(CancellationToken cancellationToken)
    {
        // Same counting rules as Open, using the async open and the async option hook.
        if (_connection.Value.State == ConnectionState.Broken)
        {
            await _connection.Value.CloseAsync();
        }

        bool result = false;
        if (_connection.Value.State != ConnectionState.Open)
        {
            await _connection.Value.OpenAsync(cancellationToken);
            await ExecuteDatabaseOptionAsync(cancellationToken);

            result = true;
            if (_openedCount == 0)
            {
                _openedInternally = true;
            }
        }

        _openedCount++;
        return result;
    }

    public virtual bool Close()
    {
        bool closed = false;
        // ShouldClose lowers the count; the connection is closed only when the count reaches zero
        // and this wrapper opened it.
        if (ShouldClose())
        {
            if (_connection.Value.State != ConnectionState.Closed)
            {
                _connection.Value.Close();
                closed = true;
            }

            _openedInternally = false;
        }

        return closed;
    }

    public virtual async Task<bool> CloseAsync()
    {
        bool closed = false;
        if (ShouldClose())
        {
            if (_connection.Value.State != ConnectionState.Closed)
            {
                await _connection.Value.CloseAsync();
                closed = true;
            }

            _openedInternally = false;
        }

        return closed;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The method is deprecated, please use CloseAsync() instead.")]
    public virtual Task<bool> CloseAsync(CancellationToken cancellationToken)
    {
        // The cancellation token is ignored.
        return CloseAsync();
    }

    public virtual void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;

        // Disposing the transaction clears it, which in turn calls Close on this wrapper.
        CurrentTransaction?.Dispose();

        // A caller-supplied connection is never disposed here, and HasValue avoids creating an
        // owned connection just to dispose it.
        if (_connectionOwned && _connection.HasValue)
        {
            _connection.Value.Dispose();
            // The lazy reference is reset to the subclass factory and the counters are zeroed, so
            // a later Open works on a new connection; _disposed stays true, so a second Dispose
            // does nothing.
            _connection.Reset(CreateDbConnection);

            _openedCount = 0;
            _openedInternally = false;
        }
    }

    /// <summary>
    /// Runs right after each physical open, not on nested Open calls; subclasses can override it to
    /// work on the freshly opened connection. By default it just returns true.
    /// </summary>
    protected virtual bool ExecuteDatabaseOption()
    {
        return true;
    }

    protected virtual Task<bool> ExecuteDatabaseOptionAsync(CancellationToken cancellationToken = default)
    {
        return Task.FromResult(true);
    }

    private bool ShouldClose()
    {
        // At count zero the stored flag decides on its own; otherwise the count is lowered, and
        // only the call that brings it to zero may close.
        if (_openedCount == 0 || (_openedCount > 0 && --_openedCount == 0))
        {
            return _openedInternally;
        }

        return false;
    }
}
