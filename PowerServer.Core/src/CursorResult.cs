using System.Text.Json.Serialization;
using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// The reply to a cursor declared in embedded SQL: its columns and first page of rows.
/// </summary>
internal sealed class CursorResult : BaseResult, ICursorResult
{
    private readonly int _columnCount;
    private readonly string _columnsData;
    private readonly int _rowCount;
    private readonly string _responseData;

    /// <summary>
    /// The payload is the base envelope plus RowCount.
    /// </summary>
    protected override ResultEnvelope CreatePayload() => new CursorPayload(this);

    public CursorResult(RequestMainDataBase reqData, ResultBase result) : base(reqData, result)
    {
        // Only a successful result that is also a dynamic data source fills the counts, the
        // content and the SQL code. Otherwise the fields stay 0 or null and Content is not set
        // here.
        if (result is IDynamicDataSource source && result.IsSuccess)
        {
            _columnCount = source.GetColumnCount();
            _columnsData = source.GetColumnsData();
            _rowCount = source.GetSqlNRows();
            _responseData = source.GetFetchingContent();
            transactionInfo.SQLCode = source.GetSqlCode();
            // SQLNRows carries the same row count that RowCount exposes.
            transactionInfo.SQLNRows = _rowCount;
            // The reply's content: the cursor's result set, its columns and rows.
            Content = new ContentResultHolder { ResultSets = new ContentResult { Columns = _columnsData, Data = _responseData } };
        }
    }

    public int ColumnCount => _columnCount;

    public string ColumnsData => _columnsData;

    public int RowCount => _rowCount;

    public string ResponseData => _responseData;

    private sealed class CursorPayload : ResultEnvelope
    {
        public CursorPayload(CursorResult result) : base(result)
        {
            RowCount = result.RowCount;
        }

        /// <summary>
        /// In System.Text.Json output, RowCount follows the properties that have a lower order
        /// value.
        /// </summary>
        [JsonPropertyOrder(20)]
        public int RowCount { get; }
    }
}
