internal sealed partial class DefaultResultHandler : RequestHandlerBase
{
}
