/// <summary>
/// HandlerBase subclass with no members of its own; it adds no behaviour.
/// </summary>
internal sealed class EmptyOperationHandler : HandlerBase
{
    public EmptyOperationHandler()
    {
    }
}
