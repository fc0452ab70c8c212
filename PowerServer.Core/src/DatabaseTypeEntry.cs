/*
 * Connection string provider registered through the attribute for the Sqlite database type.
 */
using RalmeLia.Data;

[DatabaseTypeAttribute(DatabaseType.Sqlite)]
internal sealed class DatabaseTypeEntry : ConnectionStringProviderBase
{
    #region [ Ctors ]

    public DatabaseTypeEntry()
    {
    }

    #endregion
}
