/// <summary>
/// Wraps a single dynamic data source.
/// </summary>
internal sealed class StatementResponse : ResultBase
{
    private IDynamicDataSource dataSource;
}
