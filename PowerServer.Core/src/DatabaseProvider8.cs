using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// Registers this provider for Ase.
/// </summary>
[DatabaseTypeAttribute(DatabaseType.Ase)]
internal sealed class DatabaseProvider8 : ConnectionStringProviderBase
{
}
