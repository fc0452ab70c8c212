/*
 * Dynamic SQL format result that copies the affected-row count from a successful response and
 * serializes through a view that adds the SQL statement and the result.
 */
using PowerServer.Core;
using RalmeLia.Data;
using System.Text.Json.Serialization;

internal class DynamicSqlFormatResult : DynamicSqlResultBase, IDynamicSqlFormat1Result
{
    protected override ResultEnvelope CreatePayload() => new SqlStatementView(this);

    public DynamicSqlFormatResult(ServiceStateHolder? response)
        : base(response)
    {
        // A null or unsuccessful response leaves Result at its default and marks SQLCode -1;
        // success sets SQLCode 0.
        if (response != null && response.IsSuccess)
        {
            Result = response.GetSqlNRows();
            transactionInfo.SQLNRows = response.GetSqlNRows();
            transactionInfo.SQLCode = 0;
        }
        else
        {
            transactionInfo.SQLCode = -1;
        }
    }

    private sealed class SqlStatementView : ResultEnvelope
    {
        private readonly string _sqlStatement;

        private readonly int _result;

        public SqlStatementView(DynamicSqlFormatResult result)
            : base(result)
        {
            // Values are copied when the view is built, so later changes to the result do not show
            // in it.
            _result = result.Result;
            _sqlStatement = result.GetSqlStatement();
        }

        [JsonPropertyOrder(19)]
        public string SqlStatement => _sqlStatement;

        [JsonPropertyOrder(20)]
        public int Result => _result;
    }
}
