/*
 * Represents one database session. A concrete subclass supplies the connection, provider factory,
 * SQL and schema providers and syntax parsers. This base class creates the connection at
 * construction, lazily creates the SQL executor and model mapper, and forwards transaction calls
 * to the connection. Callers start a transaction with BeginTransaction and end it with Commit or
 * Rollback before Dispose, because Dispose rolls back any open transaction and throws.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

public abstract class DataContext : IDisposable
{
    protected readonly IDataContextOptions _dataContextOptions;
    protected ISqlExecutor _sqlExecutor;
    protected ISqlModelMapper _modelMapper;

    protected DataContext(IDataContextOptions dataContextOptions)
    {
        _dataContextOptions = dataContextOptions;
        // CreateAdoDbConnection and OnModelCreating are overridable members called from this base
        // constructor, so they run before the subclass constructor body and cannot rely on fields
        // it assigns.
        CurrentConnection = CreateAdoDbConnection(dataContextOptions.ConnectionString);
        CreateModel();
    }

    protected DataContext(DbConnection dbConnection, IDataContextOptions dataContextOptions)
    {
        _dataContextOptions = dataContextOptions;
        CurrentConnection = CreateAdoDbConnection(dbConnection);
        CreateModel();
    }

    public IDataContextOptions ContextOptions => _dataContextOptions;

    public ISqlExecutor SqlExecutor
    {
        get
        {
            // Created on first read, given this context, and reused afterwards.
            if (_sqlExecutor is null)
            {
                _sqlExecutor = new SqlExecutor(this);
            }

            return _sqlExecutor;
        }
    }

    public ISqlModelMapper SqlModelMapper
    {
        get
        {
            if (_modelMapper is null)
            {
                _modelMapper = new SqlModelMapper(this);
            }

            return _modelMapper;
        }
    }

    public virtual IAdoDbConnection CurrentConnection { get; }

    /// <summary>
    /// Read from the connection on every access, so it reflects whatever transaction the connection
    /// currently tracks.
    /// </summary>
    public virtual IAdoDbTransaction CurrentTransaction => CurrentConnection.CurrentTransaction;

    public virtual IAdoDbTransaction BeginTransaction()
    {
        // Parameterless overloads use the isolation level from the context options, which
        // DataContextOptions sets to ReadCommitted by default.
        return BeginTransaction(_dataContextOptions.IsolationLevel);
    }

    public virtual IAdoDbTransaction BeginTransaction(IsolationLevel isolationLevel)
    {
        return CurrentConnection.BeginTransaction(isolationLevel);
    }

    public virtual Task<IAdoDbTransaction> BeginTransactionAsync()
    {
        return BeginTransactionAsync(_dataContextOptions.IsolationLevel, CancellationToken.None);
    }

    public virtual Task<IAdoDbTransaction> BeginTransactionAsync(CancellationToken cancellationToken)
    {
        return BeginTransactionAsync(_dataContextOptions.IsolationLevel, cancellationToken);
    }

    public virtual Task<IAdoDbTransaction> BeginTransactionAsync(IsolationLevel isolationLevel)
    {
        return BeginTransactionAsync(isolationLevel, CancellationToken.None);
    }

    public virtual Task<IAdoDbTransaction> BeginTransactionAsync(IsolationLevel isolationLevel,
        CancellationToken cancellationToken)
    {
        return CurrentConnection.BeginTransactionAsync(isolationLevel, cancellationToken);
    }

    public virtual IAdoDbTransaction UseTransaction(DbTransaction transaction)
    {
        return CurrentConnection.UseTransaction(transaction);
    }

    public virtual void Commit()
    {
        if (CurrentTransaction != null)
        {
            CurrentTransaction.Commit();
        }
        else
        {
            throw new InvalidOperationException("Transaction is not started.");
        }
    }

    public virtual void Rollback()
    {
        if (CurrentTransaction != null)
        {
            CurrentTransaction.Rollback();
        }
        else
        {
            throw new InvalidOperationException("Transaction is not started.");
        }
    }

    public virtual Task CommitAsync()
    {
        return CommitAsync(CancellationToken.None);
    }

    /// <summary>
    /// This is not an async method, so with no transaction the exception is thrown synchronously
    /// rather than returned in a faulted task.
    /// </summary>
    public virtual Task CommitAsync(CancellationToken cancellationToken)
    {
        if (CurrentTransaction != null)
        {
            return CurrentTransaction.CommitAsync(cancellationToken);
        }

        throw new InvalidOperationException("Transaction is not started.");
    }

    public virtual Task RollbackAsync()
    {
        return RollbackAsync(CancellationToken.None);
    }

    public virtual Task RollbackAsync(CancellationToken cancellationToken)
    {
        if (CurrentTransaction != null)
        {
            return CurrentTransaction.RollbackAsync(cancellationToken);
        }

        throw new InvalidOperationException("Transaction is not started.");
    }

    public void Dispose()
    {
        // An open transaction at disposal is rolled back and then reported with an exception, and
        // the method exits before reaching the connection disposal below.
        if (CurrentTransaction != null)
        {
            CurrentTransaction.Rollback();
            throw new InvalidOperationException("Transaction is rollbacked. please call Commit()/Rollback() on DataContext after BeginTransaction().");
        }

        CurrentConnection?.Dispose();
    }

    internal abstract IAdoDbProviderFactory AdoDbProviderFactory { get; }

    internal abstract IAdoDbSqlProvider AdoDbSqlProvider { get; }

    internal abstract IAdoDbSchemaProvider AdoDbSchemaProvider { get; }

    internal abstract FunctionSyntaxParser PbFunctionSyntaxParser { get; }

    internal abstract ProcedureSyntaxParser PbProcedureSyntaxParser { get; }

    internal abstract IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser { get; }

    internal abstract IAdoDbConnection CreateAdoDbConnection(string connectionString);

    internal abstract IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection);

    protected virtual void OnModelCreating(ModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// Gets a model builder from ModelBuilder.GetModelBuilder and hands it to OnModelCreating,
    /// whose base version does nothing.
    /// </summary>
    private void CreateModel()
    {
        var modelBuilder = ModelBuilder.GetModelBuilder();
        OnModelCreating(modelBuilder);
    }
}
