/// <summary>
/// Static holder for filter helpers; it keeps no instance state.
/// </summary>
internal static class FilterHelpers
{
}
