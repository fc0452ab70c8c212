using System;
using PowerServer.Core;
using RalmeLia.Data;

internal sealed partial class DatabaseTransaction
{
    private DateTime lastAccessTime = DateTime.UtcNow;
    private bool autoCommit;
    private IAdoDbTransaction ownTransaction;

    public TransactionId GetTransactionId() => Id;

    public DataContext GetDataContext() => store;

    public TransactionStatistics GetStatistics() => statistics;

    public ConnectionRequest GetConnectionSettings() => connectionRequest;

    public TransactionStatus GetStatus() => status;

    public void SetStatus(TransactionStatus value) => status = value;

    private void StatusIs(TransactionStatus value) => status = value;

    public bool IsActive() => status == TransactionStatus.Active;

    private void StartDateAt(DateTime time)
    {
        startTime = time;
        lastAccessTime = time;
    }

    public DateTime GetLastAccessTime() => lastAccessTime;

    /// <summary>
    /// Marks the transaction in use. Unless it auto-commits, a database transaction is begun on its
    /// connection for the request's work, and its commit and rollback then reach the database.
    /// </summary>
    public void UpdateLastAccess()
    {
        lastAccessTime = DateTime.UtcNow;
        if (!autoCommit && store.CurrentTransaction == null)
        {
            ownTransaction = store.BeginTransaction();
        }
        SetExclusiveActive(store.CurrentTransaction != null);
    }

    public bool IsAutoCommit() => autoCommit;

    public void SetAutoCommit(bool value) => autoCommit = value;

    public bool IsExclusiveActive() => isExclusiveActive;

    private void SetExclusiveActive(bool value) => isExclusiveActive = value;

    private bool HasLongConnection() => hasLongConnection;

    /// <summary>
    /// A database transaction on the connection that this transaction did not begin: it is
    /// committed or rolled back on the database object itself. Its own goes through the context,
    /// which then lets it go, so the next request begins a new one.
    /// </summary>
    private bool HasDbTransaction() => store.CurrentTransaction?.DbTransaction != null && store.CurrentTransaction != ownTransaction;
}
