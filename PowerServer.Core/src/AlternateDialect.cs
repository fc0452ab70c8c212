/*
 * Connection string provider marked by attribute for SQL Server; adds nothing to its base.
 */
using RalmeLia.Data;

[DatabaseTypeAttribute(DatabaseType.SqlServer)]
internal sealed class AlternateDialect : ConnectionStringProviderBase
{
    public AlternateDialect()
    {
    }
}
