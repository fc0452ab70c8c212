/*
 * Connection defaults: each new instance targets PostgreSql on port 5432.
 */
using RalmeLia.Data;

internal sealed class DefaultConnectionSettings : ConnectionBase
{
    public DefaultConnectionSettings()
    {
        // Sets the configuration held by ConnectionBase, so callers can still change it later.
        this.connectionConfiguration.Port = 5432;
        this.connectionConfiguration.ConnectionType = DatabaseType.PostgreSql;
    }
}
