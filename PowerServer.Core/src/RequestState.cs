/*
 * Result holder that keeps one dynamic data source, plus a reader over it that is created on first
 * request.
 */
using RalmeLia.Data;
internal sealed class RequestState : ResultBase
{
    private IDynamicDataSource dataSource;

    public RequestState()
    {

    }

    private DataSourceReader reader;

    /// <summary>
    /// Keeps one result set of the statement, read page by page later.
    /// </summary>
    public IDynamicDataSource CreateDataSource(PowerServer.Core.DynamicDeclareType declareType, IList<DynamicModel> models, IList<IReadOnlyList<IPropertyMeta>> properties, IReadOnlyList<object> outputParameters, int rowCount, DataFormat format)
    {
        // Replaces any earlier source and drops the cached reader, so the next GetResultReader
        // wraps this source. The models are copied into a new list and the output parameters into
        // an array.
        dataSource = new DynamicModelReader((IReadOnlyList<DynamicModel>)models.ToList(), outputParameters?.ToArray(), properties, rowCount, format);
        reader = null;
        return dataSource;
    }

    public IDynamicDataSource GetDataSource() => dataSource;

    /// <summary>
    /// Built on first call and reused until CreateDataSource runs again.
    /// </summary>
    public DataSourceReader GetResultReader() => reader ??= new DataSourceReader(dataSource);
}
