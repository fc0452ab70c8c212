using RalmeLia.Data;

/// <summary>
/// Registers this provider under database type value 7.
/// </summary>
[DatabaseTypeAttribute((DatabaseType)7)]
internal sealed class DatabaseTypeRegistration : ConnectionStringProviderBase
{
}
