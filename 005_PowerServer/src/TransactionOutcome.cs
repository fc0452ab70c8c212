using PowerServer.Core;

internal sealed partial class TransactionOutcome : ResultBase
{
    private bool _isSuccess;
    private TransactionId _transactionId;
    private TransactionStatus _status;
    private bool _isCommitted;
    private string _message;
    private int _errorCode;
    private string _errorText;
    private string _sqlSyntax;
    private bool _isRollback;
    private bool _hasError;

    /// <summary>
    /// All fields are set through Initialize from the success flag.
    /// </summary>
    public TransactionOutcome(bool isSuccess)
    {
        Initialize(isSuccess);
    }
}
