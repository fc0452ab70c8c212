/// <summary>
/// This provider is selected for database type 6.
/// </summary>
[DatabaseType((RalmeLia.Data.DatabaseType)6)]
internal sealed class DatabaseConnectionStringProvider : ConnectionStringProviderBase
{
    /// <summary>
    /// Stateless; all the work is done by the inherited members.
    /// </summary>
    public DatabaseConnectionStringProvider()
    {
    }
}
