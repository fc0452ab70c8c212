/// <summary>
/// Adds no members to ServiceStateHolder; everything comes from the base class.
/// </summary>
internal sealed class ExtensionHandler : ServiceStateHolder
{
}
