using PowerServer.Core;

/// <summary>
/// Holds the DBParm settings a client sent for its connection.
/// </summary>
internal abstract class ConnectionHolder
{
    private IDBParm _dbParm;

    public IDBParm GetDBParm() => _dbParm;

    protected void SetProperty(IDBParm dbParm) => _dbParm = dbParm;
}
