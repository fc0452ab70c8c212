/*
 * Connection-string provider picked for SqlAnywhere by its attribute; all behaviour comes from
 * ConnectionStringProviderBase.
 */
using RalmeLia.Data;

[DatabaseTypeAttribute(DatabaseType.SqlAnywhere)]
internal sealed class DatabaseType3Handler : ConnectionStringProviderBase
{
    public DatabaseType3Handler()
    {
    }
}
