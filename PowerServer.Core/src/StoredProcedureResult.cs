using PowerServer.Core;
using System.Collections.Generic;
using System.Text.Json.Serialization;

internal sealed class StoredProcedureResult : BaseResult, IStoreProcedureResultSet, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new StoredProcedureSummary(this);

    public StoredProcedureResult(RequestMainDataBase reqData, ResultBase dbMultiResponse, bool isMultiRes) : base(reqData, dbMultiResponse)
    {
        OutputData = string.Empty;
        ReturnValue = string.Empty;
        ResultSetData = string.Empty;
        ColumnsData = string.Empty;

        // Any response that is not ChildItems leaves MultiResults null and the transaction info
        // untouched.
        if (dbMultiResponse is not ChildItems multiResults)
            return;

        MultiResults = multiResults.Results;

        // A failed multi-result sets SQLCode to -1 and does not count rows.
        if (!multiResults.IsSuccess)
        {
            transactionInfo.SQLCode = -1;
            return;
        }

        // The reply's content: each result set with its columns and rows.
        var content = new DynamicSqlStatementResult.ContentResults();
        // SQLCode ends up as the last result's code, while SQLNRows adds up across all results;
        // for results of 2 and 3 rows, SQLNRows goes up by 5.
        foreach (DynamicModelReader mRes in MultiResults)
        {
            transactionInfo.SQLCode = mRes.SQLCode;
            transactionInfo.SQLNRows += mRes.SQLNRows;
            content.ResultSets.Add(new ContentResult { Columns = mRes.ColumnsData, Data = mRes.DataSet });
        }
        Content = content;
    }

    public object ReturnValue { get; }

    public string? OutputData { get; }

    public string? ResultSetData { get; }

    public RalmeLia.Data.DataFormat DataFormat { get; }

    public int ColumnCount { get; }

    public string ColumnsData { get; }

    public int RowCount { get; }

    public IList<ResultBase> MultiResults { get; set; } = null!;

    private sealed class StoredProcedureSummary : ResultEnvelope
    {
        public StoredProcedureSummary(StoredProcedureResult result) : base(result)
        {
            OutputData = result.OutputData;
            ReturnValue = result.ReturnValue;
            // HasResult is true only when the result set text is not blank.
            HasResult = !string.IsNullOrWhiteSpace(result.ResultSetData);
            SqlId = result.GetSqlId();
            SqlStatement = result.GetSqlStatement();
        }

        /// <summary>
        /// Order values 17 to 21 place these fields after the ones from the base envelope.
        /// </summary>
        [JsonPropertyOrder(17)]
        public string SqlId { get; }

        [JsonPropertyOrder(18)]
        public string SqlStatement { get; }

        [JsonPropertyOrder(19)]
        public bool HasResult { get; }

        [JsonPropertyOrder(20)]
        public string? OutputData { get; } = string.Empty;

        [JsonPropertyOrder(21)]
        public object ReturnValue { get; } = string.Empty;
    }
}
