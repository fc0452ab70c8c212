/// <summary>
/// Handler with no members of its own beyond an empty constructor.
/// </summary>
internal sealed class PlaceholderHandler : HandlerBase
{
    public PlaceholderHandler()
    {
    }
}
