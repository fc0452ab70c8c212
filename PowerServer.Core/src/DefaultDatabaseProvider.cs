/// <summary>
/// Registers, under the default value of the database type, a provider that adds nothing to its
/// connection-string base.
/// </summary>
[DatabaseTypeAttribute(default(RalmeLia.Data.DatabaseType))]
internal sealed class DefaultDatabaseProvider : ConnectionStringProviderBase
{
}
