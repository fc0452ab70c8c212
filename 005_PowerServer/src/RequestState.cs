/// <summary>
/// Result type that holds a dynamic data source.
/// </summary>
internal sealed class RequestState : ResultBase
{
    private IDynamicDataSource dataSource;

    public RequestState()
    {

    }
}
