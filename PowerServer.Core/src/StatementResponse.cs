using RalmeLia.Data;
/// <summary>
/// Wraps a single dynamic data source.
/// </summary>
internal sealed class StatementResponse : ResultBase
{
    private IDynamicDataSource dataSource;

    private DataSourceReader reader;

    /// <summary>
    /// Keeps one result set of the statement, read page by page later.
    /// </summary>
    public IDynamicDataSource AddResultSet(PowerServer.Core.DynamicDeclareType declareType, IList<DynamicModel> models, IList<IReadOnlyList<IPropertyMeta>> properties, IReadOnlyList<object> outputParameters, int rowCount, DataFormat format)
    {
        dataSource = new DynamicModelReader((IReadOnlyList<DynamicModel>)models.ToList(), outputParameters?.ToArray(), properties, rowCount, format);
        reader = null;
        return dataSource;
    }

    public DataSourceReader GetResponseReader() => reader ??= new DataSourceReader(dataSource);

    public StatementResponse GetStatus() => this;

    public int GetResultCode() => dataSource?.GetSqlCode() ?? 0;

    /// <summary>
    /// The rows the result set holds, reported where the database code would be.
    /// </summary>
    public int GetSqlNRows() => dataSource?.GetSqlNRows() ?? 0;

    public int GetSqlDbCode() => SqlDbCode;
}
