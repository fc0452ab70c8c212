using RalmeLia.Data;

/// <summary>
/// Registers this provider under Informix.
/// </summary>
[DatabaseTypeAttribute(DatabaseType.Informix)]
internal sealed class DatabaseTypeRegistration : ConnectionStringProviderBase
{
}
