/// <summary>
/// A handler that adds nothing to HandlerBase and uses its behavior unchanged.
/// </summary>
internal sealed class DefaultPowerServerResult : HandlerBase
{
}
