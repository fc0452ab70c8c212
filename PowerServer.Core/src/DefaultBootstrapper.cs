/// <summary>
/// Declares an empty sealed class with no members or base type.
/// </summary>
internal sealed class DefaultBootstrapper
{
}
