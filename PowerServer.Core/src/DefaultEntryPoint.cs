/// <summary>
/// Adds no members to RequestHandlerBase; all behaviour is inherited.
/// </summary>
internal sealed class DefaultEntryPoint : RequestHandlerBase
{
}
