using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// Registers this provider for database type 8.
/// </summary>
[DatabaseTypeAttribute((DatabaseType)8)]
internal sealed class DatabaseProvider8 : ConnectionStringProviderBase
{
}
