/*
 * Wraps a query response for the client. Only a DynamicModelResult is read: its SQL code is always
 * copied; on success the row count, columns, data and content are filled, and on failure the code
 * is forced to -1. Any other response leaves these fields at 0 or null. The nested payload adds
 * the SQL id, statement and affected rows when the envelope is serialized.
 */
using System.Text.Json.Serialization;
using PowerServer.Core;

internal sealed class QueryResultWrapper : BaseResult, IQueryResult
{
    protected override ResultEnvelope CreatePayload() => new QueryStatementPayload(this);

    private readonly int columnCount;
    private readonly string columnsData;
    private readonly int rowCount;
    private readonly string responseData;

    public QueryResultWrapper(RequestMainDataBase reqData, ResultBase dbResponse) : base(reqData, dbResponse)
    {
        if (dbResponse is DynamicModelResult result)
        {
            this.transactionInfo.SQLCode = result.SQLCode;

            if (result.IsSuccess)
            {
                this.transactionInfo.SQLNRows = result.SQLNRows;

                this.columnCount = result.ColumnCount();
                this.columnsData = result.ColumnsData;
                // The row count reuses SQLNRows, so RowCount and the transaction's row count
                // agree.
                this.rowCount = result.SQLNRows;
                this.responseData = result.SQLReturnData;
                // The reply's content: the one result set, its columns and rows.
                this.Content = new ContentResultHolder { ResultSets = new ContentResult { Columns = this.columnsData, Data = this.responseData } };
            }
            else
            {
                // Replaces the code copied above, so every failed result reports -1 whatever the
                // database returned.
                this.transactionInfo.SQLCode = -1;
            }
        }
    }

    public int ColumnCount => this.columnCount;

    public string ColumnsData => this.columnsData;

    public int RowCount => this.rowCount;

    public string ResponseData => this.responseData;

    private sealed class QueryStatementPayload : ResultEnvelope
    {
        private readonly string sqlId;
        private readonly string secureSqlStatement;
        private readonly int affectedRows;

        /// <summary>
        /// Values are read once here, so later changes to the wrapper do not reach the payload.
        /// </summary>
        public QueryStatementPayload(QueryResultWrapper queryResult) : base(queryResult)
        {
            this.sqlId = queryResult.GetSqlId();
            this.secureSqlStatement = queryResult.GetSqlStatement();
            this.affectedRows = queryResult.Transaction.SQLNRows;
        }

        /// <summary>
        /// Places SqlId ahead of the statement and row count in the JSON output.
        /// </summary>
        [JsonPropertyOrder(90)]
        public string SqlId => this.sqlId;

        [JsonPropertyOrder(91)]
        public string SqlStatement => this.secureSqlStatement;

        [JsonPropertyOrder(91)]
        public int AffectedRows => this.affectedRows;
    }
}
