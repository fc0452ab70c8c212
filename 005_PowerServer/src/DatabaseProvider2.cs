using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// Registers this provider for database type 2.
/// </summary>
[DatabaseTypeAttribute((DatabaseType)2)]
internal sealed class DatabaseProvider2 : ConnectionStringProviderBase
{
}
