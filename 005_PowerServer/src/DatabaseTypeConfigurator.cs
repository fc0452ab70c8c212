using RalmeLia.Data;

internal sealed class DatabaseTypeConfigurator : ConnectionBase
{
    /// <summary>
    /// Sets the connection type through a numeric cast of DatabaseType.
    /// </summary>
    public DatabaseTypeConfigurator()
    {
        connectionConfiguration.ConnectionType = (DatabaseType)4;
    }
}
