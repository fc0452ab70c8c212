/// <summary>
/// Adds no members to HandlerBase; all behaviour is inherited from it.
/// </summary>
internal sealed class SystemInfoProvider : HandlerBase
{
}
