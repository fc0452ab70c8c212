/*
 * Result types carried back from request handling. ResultBase holds a success flag, error code,
 * database error code and text, and the exception as plain settable properties; ExtendedResult
 * adds an affected row count. TransactionResult2 copies the transaction id, its text form and its
 * status out of a TransactionResult once at construction, and serializes through a nested view
 * that adds session and transaction ids as strings.
 */
using PowerServer.Core;
using System;
using System.Text.Json.Serialization;

internal abstract class ResultBase
{
    private bool isSuccess;
    private int errorCode;
    private int sqlDbCode;
    private string sqlErrText;
    private Exception failedException;

    /// <summary>
    /// Protected, so only derived result types create instances.
    /// </summary>
    protected ResultBase()
    {
    }

    public bool IsSuccess
    {
        get => isSuccess;
        set => isSuccess = value;
    }

    public int ErrorCode
    {
        get => errorCode;
        set => errorCode = value;
    }

    public int SqlDbCode
    {
        get => sqlDbCode;
        set => sqlDbCode = value;
    }

    public string SqlErrText
    {
        get => sqlErrText;
        set => sqlErrText = value;
    }

    public Exception FailedException
    {
        get => failedException;
        set => failedException = value;
    }
}

internal sealed class ExtendedResult : ResultBase
{

    private int affectedRows;

    /// <summary>
    /// The count can be set only through this method; AffectedRows is read-only.
    /// </summary>
    public void AffectRows(int rows) => affectedRows = rows;

    public int AffectedRows => affectedRows;
}

internal sealed class TransactionResult2 : BaseResult, ITransactionResult, IBaseResult
{
    /// <summary>
    /// The serialized envelope is a TransactionResultView, which places SessionId and TransactionId
    /// at property order 20 and 21.
    /// </summary>
    protected override ResultEnvelope CreatePayload() => new TransactionResultView(this);

    private readonly string transactionIdText = string.Empty;
    private readonly TransactionId transactionId;
    private readonly TransactionStatus transactionStatus;

    /// <summary>
    /// With a null response all three fields keep their defaults; the id text stays empty. A
    /// response whose TransactionId() is null sets that text to null instead.
    /// </summary>
    public TransactionResult2(RequestMainDataBase reqData, TransactionResult response) : base(reqData, response)
    {
        if (response != null)
        {
            transactionId = response.TransactionId();
            transactionIdText = response.TransactionId()?.ToString();
            transactionStatus = response.TransactionStatus();
        }
    }

    public string TransactionIdString => transactionIdText;

    /// <summary>
    /// The id object stays out of JSON output; TransactionIdString carries its text.
    /// </summary>
    [JsonIgnore]
    public TransactionId TransactionId => transactionId;

    public TransactionStatus TransactionStatus => transactionStatus;

    private sealed class TransactionResultView : ResultEnvelope
    {
        private readonly string sessionId;
        private readonly string transactionId;

        public TransactionResultView(TransactionResult2 result) : base(result)
        {
            // Null when the session or its id is missing.
            this.sessionId = result.Session?.SessionId?.ToString();
            this.transactionId = result.TransactionId?.ToString();
        }

        [JsonPropertyOrder(20)]
        public string SessionId => sessionId;

        [JsonPropertyOrder(21)]
        public string TransactionId => transactionId;
    }
}
