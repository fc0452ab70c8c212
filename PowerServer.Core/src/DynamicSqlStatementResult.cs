/*
 * Turns a dynamic SQL response into the result sent back to the client. The constructor copies the
 * SQL code and row count into the transaction info, and CreatePayload wraps the result with its
 * statement and content for serialization. The nested content types give the JSON shape for
 * described procedures and result sets.
 */
using PowerServer.Core;
using System.Collections.Generic;
using System.Text.Json.Serialization;

internal class DynamicSqlStatementResult : BaseResult, IDynamicSqlStatementResult, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new DynamicSqlStatementInfo(this, Content);

    public DynamicSqlStatementResult(RequestMainDataBase reqData, ResultBase dbResponse) : base(reqData, dbResponse)
    {
        // Any other response type leaves the transaction info as the base constructor set it.
        if (dbResponse is DynamicSqlResponse response)
        {
            if (response.IsSuccess)
            {
                // The primary result's code is the starting value, or 0 when no primary result was
                // set.
                transactionInfo.SQLCode = response.GetPrimaryResult()?.GetSqlCode() ?? 0;
                transactionInfo.SQLNRows = response.GetRowCount();

                // Each further result overwrites the code in turn, so the last one in the list
                // wins: codes 0 then 100 leave 100. An empty list leaves the primary result's code
                // in place.
                foreach (IDynamicDataSource source in response.GetResults())
                {
                    transactionInfo.SQLCode = source.GetSqlCode();
                }
            }
            else
            {
                // A failed response reports -1, and the row count is not touched here.
                transactionInfo.SQLCode = -1;
            }
        }
    }

    private DynamicSqlStatementInfo ResultLogInfo { get; set; }

    private sealed class DescribeMultiContentData : IDescribeMultiContentResult
    {
        public IList<IDescribeContentData> InputParams { get; set; }

        public IDescribeContentData ReturnValue { get; set; }

        /// <summary>
        /// Serialized under the name outparams instead of the property name.
        /// </summary>
        [JsonPropertyName("outparams")]
        public IList<IDescribeContentData> OutputData { get; set; }

        public IList<IDescribeContentData> ResultSets { get; set; }
    }

    internal sealed class ContentResults : IContentResults
    {
        public IList<IContentResultSet> ResultSets { get; set; } = new List<IContentResultSet>();
    }

    private sealed class DynamicSqlStatementInfo : ResultEnvelope
    {
        public DynamicSqlStatementInfo(DynamicSqlStatementResult result, object content) : base(result)
        {
            Content = content;
            SqlStatement = result.GetSqlStatement();
        }

        /// <summary>
        /// The fixed order numbers keep the statement and content at set places in the serialized
        /// output.
        /// </summary>
        [JsonPropertyOrder(19)]
        public string SqlStatement { get; }

        [JsonPropertyOrder(20)]
        public object Content { get; }
    }
}
