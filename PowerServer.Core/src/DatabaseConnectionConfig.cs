using RalmeLia.Data;

/// <summary>
/// Fixes the connection type to Informix at construction.
/// </summary>
internal sealed class DatabaseConnectionConfig : ConnectionBase
{
    public DatabaseConnectionConfig()
    {
        connectionConfiguration.ConnectionType = DatabaseType.Informix;
    }
}
