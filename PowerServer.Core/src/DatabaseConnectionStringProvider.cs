/// <summary>
/// This provider is selected for Odbc.
/// </summary>
[DatabaseType(RalmeLia.Data.DatabaseType.Odbc)]
internal sealed class DatabaseConnectionStringProvider : ConnectionStringProviderBase
{
    /// <summary>
    /// Stateless; all the work is done by the inherited members.
    /// </summary>
    public DatabaseConnectionStringProvider()
    {
    }
}
