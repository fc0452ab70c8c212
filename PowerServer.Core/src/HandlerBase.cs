/// <summary>
/// Base of the handler markers that add no behaviour of their own.
/// </summary>
internal abstract class HandlerBase
{
}
