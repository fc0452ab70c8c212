using PowerServer.Shared;

/// <summary>
/// The transactions the server holds open, by transaction id.
/// </summary>
[Injection]
internal sealed class ContextRegistry
{
}
