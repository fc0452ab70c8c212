/// <summary>
/// Adds nothing to HandlerBase; all its behaviour is inherited.
/// </summary>
internal sealed class DiagnosticsRecord : HandlerBase
{
}
