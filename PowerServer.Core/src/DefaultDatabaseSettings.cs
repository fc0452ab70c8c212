/*
 * Connection settings preset to SQL Server on port 1433, its standard port.
 */
using RalmeLia.Data;

internal sealed class DefaultDatabaseSettings : ConnectionBase
{
    public DefaultDatabaseSettings()
    {
        connectionConfiguration.Port = 1433;
        connectionConfiguration.ConnectionType = DatabaseType.SqlServer;
    }
}
