using RalmeLia.Data;

/// <summary>
/// Fixes the connection type to database type value 7 at construction.
/// </summary>
internal sealed class DatabaseConnectionConfig : ConnectionBase
{
    public DatabaseConnectionConfig()
    {
        connectionConfiguration.ConnectionType = (DatabaseType)7;
    }
}
