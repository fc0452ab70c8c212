/*
 * Counts created, started, succeeded and failed transactions and total requests. Each method
 * increments one counter and each property reads one, all under the same lock.
 */
using PowerServer.Core;

internal sealed class TransactionSummaryStatistics : ITransactionSummaryStatistics
{
    private long transactionsCreated;

    private long transactionsStarted;

    private long transactionsSucceeded;

    private long transactionsFailed;

    private long totalRequests;

    /// <summary>
    /// A single lock guards all five counters, and reads take it too, so a long value is never read
    /// half-written on 32-bit platforms.
    /// </summary>
    private readonly object syncRoot = new object();

    public TransactionSummaryStatistics()
    {
    }

    public long TransactionsCreated
    {
        get
        {
            lock (syncRoot)
            {
                return transactionsCreated;
            }
        }
    }

    public long TransactionsStarted
    {
        get
        {
            lock (syncRoot)
            {
                return transactionsStarted;
            }
        }
    }

    public long TransactionsSucceeded
    {
        get
        {
            lock (syncRoot)
            {
                return transactionsSucceeded;
            }
        }
    }

    public long TransactionsFailed
    {
        get
        {
            lock (syncRoot)
            {
                return transactionsFailed;
            }
        }
    }

    public long TotalRequests
    {
        get
        {
            lock (syncRoot)
            {
                return totalRequests;
            }
        }
    }

    public void Created()
    {
        lock (syncRoot) transactionsCreated++;
    }

    public void Started()
    {
        lock (syncRoot) transactionsStarted++;
    }

    /// <summary>
    /// Each end adds to exactly one of succeeded or failed, so their sum is the number of ended
    /// transactions; the created and started counts are kept separately and are not checked against
    /// it.
    /// </summary>
    public void Ended(bool succeeded)
    {
        lock (syncRoot)
        {
            if (succeeded) transactionsSucceeded++;
            else transactionsFailed++;
        }
    }

    public void Request()
    {
        lock (syncRoot) totalRequests++;
    }
}
