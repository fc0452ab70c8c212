/// <summary>
/// Holds no members.
/// </summary>
internal static class DelegateCache
{
}
