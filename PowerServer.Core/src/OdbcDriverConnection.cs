/*
 * ODBC connection: the constructor stores the given driver name and sets the connection type to
 * Odbc.
 */
using RalmeLia.Data;

internal sealed class OdbcDriverConnection : ConnectionBase
{
    public OdbcDriverConnection(string driver)
        : base()
    {
        this.connectionConfiguration.OdbcDriver = driver;
        this.connectionConfiguration.ConnectionType = DatabaseType.Odbc;
    }
}
