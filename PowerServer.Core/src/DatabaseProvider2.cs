using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// Registers this provider for Oracle.
/// </summary>
[DatabaseTypeAttribute(DatabaseType.Oracle)]
internal sealed class DatabaseProvider2 : ConnectionStringProviderBase
{
}
