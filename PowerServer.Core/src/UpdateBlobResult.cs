using PowerServer.Core;
using System.Text.Json.Serialization;

internal sealed class UpdateBlobResult : BaseResult, IUpdateBlobResult, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new UpdateBlobSummary(this);

    private readonly int _result;

    public UpdateBlobResult(RequestMainDataBase reqData, ResultBase dbResponse) : base(reqData, dbResponse)
    {
        // A response of another type leaves Result at 0 and the transaction info untouched.
        if (dbResponse is not ExtendedResult blobResponse)
            return;

        if (blobResponse.IsSuccess)
        {
            _result = blobResponse.AffectedRows;
            transactionInfo.SQLNRows = blobResponse.AffectedRows;
            // On success SQLCode is 0 and SQLNRows is the affected row count; on failure SQLCode
            // is -1 and Result stays 0.
            transactionInfo.SQLCode = 0;
        }
        else
        {
            transactionInfo.SQLCode = -1;
        }
    }

    public int Result => _result;

    private sealed class UpdateBlobSummary : ResultEnvelope
    {
        public UpdateBlobSummary(UpdateBlobResult result) : base(result)
        {
            Result = result.Result;
            SqlId = result.GetSqlId();
            SqlStatement = result.GetSqlStatement();
        }

        /// <summary>
        /// Order values 18 to 20 place these fields after the ones from the base envelope.
        /// </summary>
        [JsonPropertyOrder(18)]
        public string SqlId { get; }

        [JsonPropertyOrder(19)]
        public string SqlStatement { get; }

        [JsonPropertyOrder(20)]
        public int Result { get; }
    }
}
