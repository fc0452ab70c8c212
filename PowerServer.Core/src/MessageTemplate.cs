/// <summary>
/// Request handler that adds only a public parameterless constructor to RequestHandlerBase.
/// </summary>
internal sealed class MessageTemplate : RequestHandlerBase
{
    public MessageTemplate()
    {
    }
}
