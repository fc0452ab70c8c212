/// <summary>
/// Derived providers must supply connection strings from a configuration, from a holder, or from
/// both.
/// </summary>
internal abstract class ConnectionStringProviderBase : DatabaseProvider
{
    public abstract string BuildConnectionString(PowerServer.Core.ConnectionConfiguration connection);

    public abstract string BuildConnectionString(PowerServer.Core.ConnectionConfiguration connection, ConnectionHolder connectionHolder);

    public abstract string BuildConnectionString(ConnectionHolder connectionHolder);

    protected ConnectionStringProviderBase()
    {
    }
}
