using PowerServer.Core;

/// <summary>
/// Base of the per-database connection defaults; each subclass sets the port and type on the
/// configuration it inherits.
/// </summary>
internal abstract class ConnectionBase
{
    protected readonly ConnectionConfiguration connectionConfiguration = new ConnectionConfiguration();
}
