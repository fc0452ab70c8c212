/*
 * Connection string provider marked by attribute for PostgreSQL; adds nothing to its base.
 */
using RalmeLia.Data;

[DatabaseTypeAttribute(DatabaseType.PostgreSql)]
internal sealed class SpecificDialect : ConnectionStringProviderBase
{
    public SpecificDialect()
    {
    }
}
