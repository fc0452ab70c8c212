using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// What a data context is opened from: the application's configured connection, found by cache
/// group and cache name, or the connection settings the client sent itself.
/// </summary>
internal abstract class ConnectionRequest
{
    public abstract string GetApplicationName();

    public abstract string GetCacheGroup();

    public abstract string GetCacheName();

    /// <summary>
    /// The DBParm settings: the client's own, or those made for its database type.
    /// </summary>
    public abstract IDBParm GetConnection();

    /// <summary>
    /// True when no connection is configured and the client's own settings open it.
    /// </summary>
    public abstract bool UseRequestSettings();

    public abstract DatabaseType GetDatabaseType();

    public bool UseLongConnection() => GetConnection()?.LongConnection ?? false;

    public bool LongConnectionStatus() => UseLongConnection();

    /// <summary>
    /// A configured connection is one the server's settings allow.
    /// </summary>
    public bool IsLicensed() => !UseRequestSettings();
}
