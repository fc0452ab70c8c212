/// <summary>
/// Handler context for dynamic requests and their results, built from a request and its statistics.
/// </summary>
internal sealed class DynamicRequestHandler : HandlerContext<DynamicRequestBase, ResultBase>
{
    public DynamicRequestHandler(DynamicRequestBase request, RequestStatistics statistics) : base(request, statistics)
    {
    }
}
