using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PowerServer.Core;

internal sealed partial class TransactionExecutor : IDisposable
{
    private readonly Dictionary<string, object> pendingProperties = new Dictionary<string, object>();
    private bool implicitCommit;
    private bool updating;

    public bool IsAutoCommit() => this.transaction.IsAutoCommit();

    /// <summary>
    /// A request commits on its own only in auto-commit mode with a database transaction open.
    /// </summary>
    private bool CanAutoCommit() => this.IsAutoCommit() && this.transaction.IsExclusiveActive();

    /// <summary>
    /// Each request is its own unit of work in auto-commit mode, and for a procedure that runs
    /// outside the transaction.
    /// </summary>
    private bool IsImplicitCommit() => this.implicitCommit || this.IsAutoCommit();

    public void SetTransaction(bool implicitCommit) => this.implicitCommit = implicitCommit;

    private async Task CommitTransactionAsync(CancellationToken token)
    {
        this.transaction.SetStatus(TransactionStatus.Active);
        await this.transaction.CommitAsync(token);
        this.transaction.GetStatistics().AddCommit();
    }

    private async Task RollbackTransactionAsync(CancellationToken token)
    {
        this.transaction.SetStatus(TransactionStatus.Active);
        await this.transaction.RollbackAsync(token);
        this.transaction.GetStatistics().AddRollback();
    }

    /// <summary>
    /// Properties a client set wait for its next request, which applies them before it runs.
    /// </summary>
    public void SetProperties(IDictionary<string, object> properties)
    {
        lock (this.pendingProperties)
        {
            foreach (var property in properties)
            {
                this.pendingProperties[property.Key] = property.Value;
            }
        }
    }

    public bool IsChangeTable()
    {
        lock (this.pendingProperties)
        {
            return this.pendingProperties.Count > 0;
        }
    }

    public bool IsUpdateTable() => this.updating;

    public async Task UpdateTableHandler(IRequestProcessor processor, DynamicRequestHandler request, CancellationToken token)
    {
        this.updating = true;
        try
        {
            lock (this.pendingProperties)
            {
                if (this.pendingProperties.TryGetValue(nameof(RequestSetTransactionContent.AutoCommit), out var autoCommit) && autoCommit is bool value)
                {
                    this.transaction.SetAutoCommit(value);
                }
                this.pendingProperties.Clear();
            }
            await this.ExecutionHandler(processor, request, token);
        }
        finally
        {
            this.updating = false;
        }
    }

    public Task ExecutionHandler(IRequestProcessor processor, DynamicRequestHandler request, CancellationToken token)
    {
        return this.ExecuteTransactionAsync(request, processor, token);
    }

    public DateTime GetLastAccessTime() => this.transaction.GetLastAccessTime();

    /// <summary>
    /// The transaction's status.
    /// </summary>
    public TransactionStatus GetStatus() => this.transaction.GetStatus();

    /// <summary>
    /// Whether requests have run since the transaction began, so there is work to commit or roll back.
    /// </summary>
    public bool IsActive() => this.transaction.GetStatus() == TransactionStatus.Active;

    /// <summary>
    /// The connection a new transaction is opened on once this one ends.
    /// </summary>
    public ConnectionRequest GetConnectionSettings() => this.transaction.GetConnectionSettings();

    public TransactionStatistics GetStatistics() => this.transaction.GetStatistics();

    public void Dispose() => this.transaction.Dispose();
}
