/*
 * Common part of a JSON result. It copies the success flag, app name, namespace, protocol type,
 * session id and transaction details from an IBaseResult, and on failure picks one error code and
 * message. Properties expose these read-only, and the error pair is ordered last when serialized.
 */
using System.Text.Json.Serialization;
using PowerServer.Core;

internal abstract class ResultEnvelope
{
    private readonly bool isSuccess;
    private readonly string appName;
    private readonly string nameSpace;
    private readonly string type;
    private readonly string sessionId;
    private readonly string transactionId;
    private readonly string transactionName;
    private readonly int errorCode;
    private readonly string errorMessage;

    public ResultEnvelope(IBaseResult result)
    {
        this.isSuccess = result.IsSuccess;
        this.appName = result.AppName;
        this.nameSpace = result.Namespace;
        this.type = PowerServer.Core.DataPortocolType.GetPortocolType(result.Type);
        // A null session or transaction leaves these ids null instead of throwing.
        this.sessionId = result.Session?.SessionId;
        this.transactionId = result.Transaction?.TransactionId;
        this.transactionName = result.Transaction?.TransactionName;
        // Reads the property backed by the field set above, so that assignment must stay first.
        if (!IsSuccess)
        {
            // The first source with a non-blank message wins: session, then transaction SQL error,
            // then BaseResult. A failure with a blank session message and transaction text set
            // takes the transaction's SQLDBCode. With none, the message stays null and the code 0;
            // on success neither is set.
            if (!string.IsNullOrWhiteSpace(result.Session?.ErrMsg))
            {
                this.errorMessage = result.Session.ErrMsg;
                this.errorCode = result.Session.ErrCode;
            }
            else if (!string.IsNullOrWhiteSpace(result.Transaction?.SQLErrText))
            {
                this.errorMessage = result.Transaction.SQLErrText;
                this.errorCode = result.Transaction.SQLDBCode;
            }
            else if (result is BaseResult baseResult && !string.IsNullOrWhiteSpace(baseResult.ErrorMessage))
            {
                this.errorMessage = baseResult.ErrorMessage;
                this.errorCode = baseResult.ErrorCode;
            }
        }
    }
    public bool IsSuccess
    {
        get { return this.isSuccess; }
    }
    public string AppName
    {
        get { return this.appName; }
    }
    public string NameSpace
    {
        get { return this.nameSpace; }
    }
    public string Type
    {
        get { return this.type; }
    }
    public string SessionId
    {
        get { return this.sessionId; }
    }
    public string TransactionId
    {
        get { return this.transactionId; }
    }
    public string TransactionName
    {
        get { return this.transactionName; }
    }
    [JsonPropertyOrder(99)]
    public int ErrorCode
    {
        get { return this.errorCode; }
    }
    [JsonPropertyOrder(100)]
    public string ErrorMessage
    {
        get { return this.errorMessage; }
    }
}
