using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// The connection of one client transaction: its application, transaction name, cache group and
/// cache name, and the DBParm it was opened with.
/// </summary>
internal sealed class TransactionWrapper : ConnectionRequest
{
    private readonly string _applicationName;
    private readonly string _transactionName;
    private readonly string _cacheGroup;
    private readonly string _cacheName;
    private readonly IDBParm _dbParm;
    private readonly bool _useRequestSettings;
    private bool _rollbackOnException;

    public TransactionWrapper(string applicationName, string transactionName, string cacheGroup, string cacheName, IDBParm dbParm, bool useRequestSettings)
    {
        _applicationName = applicationName;
        _transactionName = transactionName;
        _cacheGroup = cacheGroup;
        _cacheName = cacheName;
        _dbParm = dbParm;
        _useRequestSettings = useRequestSettings;
    }

    public override string GetApplicationName() => _applicationName;

    public override string GetCacheGroup() => _cacheGroup;

    public override string GetCacheName() => _cacheName;

    public override IDBParm GetConnection() => _dbParm;

    public override bool UseRequestSettings() => _useRequestSettings;

    public override DatabaseType GetDatabaseType() => _dbParm is DatabaseSettings settings ? settings.DatabaseType : default;

    public IDBParm GetConfig() => _dbParm;

    /// <summary>
    /// The name the client's statements are recorded under.
    /// </summary>
    public string GetTransactionName() => _transactionName;

    /// <summary>
    /// Whether the application rolls a transaction back when one of its requests throws.
    /// </summary>
    public void SetRollbackOnException(bool rollbackOnException) => _rollbackOnException = rollbackOnException;
}
