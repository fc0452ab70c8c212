/*
 * Builds the result of a blob select from the database response, copying row and column counts,
 * column data, raw bytes and string data. It sets a SQL status code from the outcome. When
 * serialized, a nested envelope adds the SQL id, statement, length and content type after the base
 * fields.
 */
using PowerServer.Core;

internal sealed class SelectBlobResult :
    BaseResult, ISelectBlobResult, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new SelectBlobResultSerializable(this);

    private readonly string charcodeType =
                           string.Empty;

    public SelectBlobResult(
        RequestMainDataBase reqData, ResultBase dbResponse) : 
        base(reqData, dbResponse)
    {
        // For any other response type, the counts stay 0, ColumnsData, BlobData and StringData
        // stay null, and the content type stays empty.
        if (dbResponse is not ResponseMessage sqlStatementSelectBlob)
        {
            return;
        }

        if (sqlStatementSelectBlob.IsSuccess)
        {
            RowCount   = sqlStatementSelectBlob.GetRowCount();
            ColumnCount = sqlStatementSelectBlob.GetColumnCount();
            ColumnsData = sqlStatementSelectBlob.GetColumnsData();
            BlobData    = sqlStatementSelectBlob.GetData();
            StringData  = sqlStatementSelectBlob.GetResult();
            // The reply's content: the blob, binary as Base64 text.
            Content     = StringData;
            transactionInfo.SQLNRows = RowCount;
            // With one or more rows the code is 0; with zero rows it is 100.
            transactionInfo.SQLCode  =
                RowCount > 0 ?
                0 :
                100;
        }
        else
        {
            transactionInfo.SQLCode  =
               -1;
        }

        // The charcode is read whether or not the select succeeded.
        charcodeType = sqlStatementSelectBlob.GetCharcode();
    }

    // ISelectBlobResult

    public int RowCount
    {
        get;
    } = 0;

    public int ColumnCount
    {
        get;
    } = 0;

    public string ColumnsData
    {
        get;
    }

    public int Length
    {
        get;
    } = 0;

    public byte[] BlobData
    {
        get;
    }

    public string StringData
    {
        get;
    }

    public string ContentType => charcodeType;

    private sealed class SelectBlobResultSerializable :
        ResultEnvelope
    {
        private readonly string sqlid;
        private readonly string sqllist;
        private readonly int length;
        private readonly string charcode;

        /// <summary>
        /// Values are copied when the envelope is built, so later changes to the result do not
        /// reach it.
        /// </summary>
        public SelectBlobResultSerializable(SelectBlobResult result) : base(result)
        {
            sqlid = result.GetSqlId();
            sqllist = result.GetSqlStatement();
            length = result.Length;
            charcode = result.ContentType;
        }

        /// <summary>
        /// Orders 18–21 place these properties after those the base envelope emits.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyOrder(18)]
        public string SqlId => sqlid;

        [System.Text.Json.Serialization.JsonPropertyOrder(19)]
        public string SqlStatement => sqllist;

        [System.Text.Json.Serialization.JsonPropertyOrder(20)]
        public int Length => length;

        [System.Text.Json.Serialization.JsonPropertyOrder(21)]
        public string ContentType => charcode;
    }
}
