/*
 * LicenseSettings holds a key string that defaults to empty. DatabaseTransaction wraps one
 * DataContext: the constructor records the id, the start time and whether the connection settings
 * report a long connection, and Dispose disposes the data context. CommitAsync and RollbackAsync
 * share one shape. When the exclusive flag is clear they either throw or log, set the final
 * status, set the flag and return. Otherwise they require Active status, open the connection if
 * needed, pass through an intermediate status to the final one, and record a failed status on
 * error, clearing the flag in finally.
 */
using PowerServer.Core;
using RalmeLia.Data;
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

internal sealed class LicenseSettings
{
    private string licenseKey = string.Empty;

    public string LicenseKey
    {
        get => licenseKey;
        set => licenseKey = value;
    }
}

internal sealed partial class DatabaseTransaction : IDisposable
{
    /// <summary>
    /// Starts with one free slot and allows at most one, so only one holder at a time.
    /// </summary>
    public readonly SemaphoreSlim Gate = new(1, 1);
    /// <summary>
    /// Volatile, like status, so reads on other threads see the latest write without a lock.
    /// </summary>
    private volatile bool isExclusiveActive = false;
    private readonly StatisticsLogger logger;
    private volatile TransactionStatus status = TransactionStatus.Created;
    private readonly string applicationName;
    private DateTime? expireTime;
    private DateTime startTime;
    private readonly DataContext store;
    private readonly TransactionId Id;
    private readonly TransactionStatistics statistics;
    private readonly ConnectionRequest connectionRequest;
    private readonly bool hasLongConnection;

    public DatabaseTransaction(TransactionId id, DataContext store, TransactionStatistics statistics, ConnectionRequest connectionRequest, string applicationName, StatisticsLogger logger)
    {
        this.Id = id;
        this.store = store;
        this.statistics = statistics;
        this.connectionRequest = connectionRequest;
        StartDateAt(DateTime.UtcNow);
        this.applicationName = applicationName;
        this.logger = logger;
        // False when there are no connection settings; the value is computed once here.
        hasLongConnection = GetConnectionSettings() != null && GetConnectionSettings().GetConnection().LongConnection;
    }

    public void Dispose()
    {
        GetDataContext().Dispose();
    }

    public async Task CommitAsync(CancellationToken cancellationToken = default)
    {
        if (IsExclusiveActive() == false)
        {
            // Throws only when the settings ask for a long connection but this transaction was not
            // created with one.
            if (HasLongConnection() == false && GetConnectionSettings().UseLongConnection())
            {
                throw new InvalidOperationException(Messages.TransactionIsInvalid());
            }
            else
            {
                logger.LogInformation($"TRAN: connection:{GetConnectionSettings().GetConnection()}, long-connection: { GetConnectionSettings().UseLongConnection()}, hasLongConnection: { GetConnectionSettings().LongConnectionStatus()}, licensed: { GetConnectionSettings().IsLicensed()}; {Messages.TransactionIsInvalid()}");
                // Marks the transaction Committed and sets the flag without touching the database.
                this.StatusIs(TransactionStatus.Committed);
                SetExclusiveActive(true);
                return;
            }
        }

        // From here on the flag is set, and the status must be Active; the message includes the
        // current status.
        if (GetStatus() != TransactionStatus.Active)
            throw new InvalidOperationException(string.Format(Messages.TranIsNotActive(), GetStatus()));

        try
        {
            // Reopens the connection when it is not open before committing through it.
            if (GetDataContext().CurrentConnection.DbConnection.State != ConnectionState.Open)
                await GetDataContext().CurrentConnection.OpenAsync(cancellationToken); ;

            // Other threads can read this intermediate status through the volatile field.
            StatusIs(TransactionStatus.Committing);
            // 따로 트랜잭션을 사용할 수 없는 경우, 바로 커밋
            if (HasDbTransaction())
                await GetDataContext().CurrentTransaction.DbTransaction.CommitAsync(cancellationToken);
            else
                await GetDataContext().CommitAsync(cancellationToken);

            StatusIs(TransactionStatus.Committed);
        }
        catch (Exception err)
        {
            StatusIs(TransactionStatus.FailedCommit);
            throw new InvalidOperationException(err.Message, err);
        }
        finally
        {
            // The flag is cleared on every outcome, so the next call takes the branch above.
            SetExclusiveActive(false);
        }
    }

    public async Task RollbackAsync(CancellationToken cancellationToken = default)
    {
        if (IsExclusiveActive() == false)
        {
            // Same check as in CommitAsync, with the rollback message.
            if (HasLongConnection() == false && GetConnectionSettings().UseLongConnection())
            {
                throw new InvalidOperationException(Messages.TransactionIsInvalidForRollback());
            }
            else
            {
                logger.LogInformation($"TRAN: connection:{GetConnectionSettings().GetConnection()}, long-connection: { GetConnectionSettings().UseLongConnection()}, hasLongConnection: { GetConnectionSettings().LongConnectionStatus()}, licensed: { GetConnectionSettings().IsLicensed()}; {Messages.TransactionIsInvalid()}");
                this.StatusIs(TransactionStatus.Rollbacked);
                SetExclusiveActive(true);
                return;
            }
        }

        if (GetStatus() != TransactionStatus.Active)
            throw new InvalidOperationException(string.Format(Messages.TranIsNotActive(), GetStatus()));

        try
        {
            if (GetDataContext().CurrentConnection.DbConnection.State != ConnectionState.Open)
                await GetDataContext().CurrentConnection.OpenAsync(cancellationToken); ;

            // Mirrors the commit sequence: Rollbacking, then Rollbacked or FailedRollback.
            StatusIs(TransactionStatus.Rollbacking);

            // Uses the provider transaction when one exists, otherwise the data context's own
            // rollback.
            if (HasDbTransaction())
                await GetDataContext().CurrentTransaction.DbTransaction.RollbackAsync(cancellationToken);
            else
                await GetDataContext().RollbackAsync(cancellationToken);

            StatusIs(TransactionStatus.Rollbacked);
        }
        catch (Exception err)
        {
            this.StatusIs(TransactionStatus.FailedRollback);
            throw new InvalidOperationException(err.Message, err);
        }
        finally
        {
            SetExclusiveActive(false);
        }
    }

}
