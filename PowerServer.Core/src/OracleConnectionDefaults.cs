/*
 * Presets a connection configuration for Oracle, with port 1521 and the Oracle database type.
 */
using RalmeLia.Data;

internal sealed class OracleConnectionDefaults : ConnectionBase
{
    public OracleConnectionDefaults()
    {
        connectionConfiguration.Port = 1521;   //  Oracle default port value 1521
        connectionConfiguration.ConnectionType = DatabaseType.Oracle;
    }
}
