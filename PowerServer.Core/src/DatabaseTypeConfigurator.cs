using RalmeLia.Data;

internal sealed class DatabaseTypeConfigurator : ConnectionBase
{
    /// <summary>
    /// Sets the connection type to DB2.
    /// </summary>
    public DatabaseTypeConfigurator()
    {
        connectionConfiguration.ConnectionType = DatabaseType.DB2;
    }
}
