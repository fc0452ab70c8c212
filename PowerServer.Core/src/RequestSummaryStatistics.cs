using PowerServer.Core;

/// <summary>
/// Read-only counters that start at zero; nothing shown here changes them.
/// </summary>
internal sealed class RequestSummaryStatistics : IRequestSummaryStatistics
{
    private long queryRequests;
    private long commandRequests;
    private long dataStoreRequests;
    private long eSqlRequests;
    private long transactionalRequests;
    private long failedRequests;
    public RequestSummaryStatistics() { }
    /// <summary>
    /// Gets sum of execute query requests
    /// </summary>
    public long QueryRequests
    {
        get
        {
            return this.queryRequests;
        }
    }

    /// <summary>
    /// Gets sum of execute command requests
    /// </summary>
    public long CommandRequests
    {
        get
        {
            return this.commandRequests;
        }
    }

    /// <summary>
    /// Gets sum of execute data store requests
    /// </summary>
    public long DataStoreRequests
    {
        get
        {
            return this.dataStoreRequests;
        }
    }

    /// <summary>
    /// Gets sum of execute native sql requests
    /// </summary>
    public long ESqlRequests
    {
        get
        {
            return this.eSqlRequests;
        }
    }

    /// <summary>
    /// Gets sum of execute connect, commit or rollback requests
    /// </summary>
    public long TransactionalRequests
    {
        get
        {
            return this.transactionalRequests;
        }
    }

    /// <summary>
    /// Gets sum of failed requests
    /// </summary>
    public long FailedRequests
    {
        get
        {
            return this.failedRequests;
        }
    }

    /// <summary>
    /// Counts one finished request under its kind.
    /// </summary>
    public void Count(DbRequestKind kind, bool isSuccess, bool transactional)
    {
        switch (kind)
        {
            case DbRequestKind.DataStore_Retrieve:
            case DbRequestKind.DataStore_Update:
                System.Threading.Interlocked.Increment(ref dataStoreRequests);
                break;
            case DbRequestKind.ESql_SelectOne:
            case DbRequestKind.ESql_Select:
            case DbRequestKind.DynamicSql_Select:
                System.Threading.Interlocked.Increment(ref queryRequests);
                break;
            default:
                System.Threading.Interlocked.Increment(ref commandRequests);
                break;
        }
        if (kind is DbRequestKind.ESql_SelectOne or DbRequestKind.ESql_Select or DbRequestKind.ESql_Command or DbRequestKind.EStoreProcedure or DbRequestKind.ECursor)
        {
            System.Threading.Interlocked.Increment(ref eSqlRequests);
        }
        if (transactional)
        {
            System.Threading.Interlocked.Increment(ref transactionalRequests);
        }
        if (!isSuccess)
        {
            System.Threading.Interlocked.Increment(ref failedRequests);
        }
    }
}
