/*
 * Result of a transaction call. It carries success, the transaction id and status, and connection
 * details such as the probe outcome, outer join syntax, case conversion, identifier delimiting and
 * driver. Setters fill these fields after construction, and getters expose only some of them.
 */
using PowerServer.Core;

internal sealed partial class TransactionOutcome : ResultBase
{
    private bool _isSuccess;
    private TransactionId _transactionId;
    private TransactionStatus _status;
    private bool _canConnect;
    private string _message;
    private int _errorCode;
    private string _errorText;
    private string _ojSyntax;
    private bool _isRollback;
    private bool _hasError;

    public TransactionOutcome(bool isSuccess)
    {
        Initialize(isSuccess);
    }

    private bool _delimitIdentifier;
    private int _caseConversion;
    private string _driver = string.Empty;
    private bool _dynamicConnection;
    private bool _useRequestSettings;

    /// <summary>
    /// The name the client's statements are recorded under.
    /// </summary>
    public string TransactionName;

    /// <summary>
    /// Success is stored both in the private field and in the base IsSuccess. The status starts as
    /// Created, and the message and outer join syntax start as empty strings rather than null.
    /// </summary>
    private void Initialize(bool isSuccess)
    {
        _isSuccess = isSuccess;
        IsSuccess = isSuccess;
        _status = TransactionStatus.Created;
        _message = string.Empty;
        _ojSyntax = string.Empty;
    }

    /// <summary>
    /// Whether the probe connected.
    /// </summary>
    public void SetCanConnect(bool canConnect) => _canConnect = canConnect;

    /// <summary>
    /// The outer join syntax the connection uses.
    /// </summary>
    public void SetOjSyntax(string ojSyntax) => _ojSyntax = ojSyntax;

    public void SetCaseConversion(int caseConversion) => _caseConversion = caseConversion;

    public void SetTransactionId(TransactionId transactionId) => _transactionId = transactionId;

    public void SetTransactionStatus(TransactionStatus status) => _status = status;

    /// <summary>
    /// A null driver is stored as an empty string, matching the field's initial value.
    /// </summary>
    public void SetDriver(string driver) => _driver = driver ?? string.Empty;

    public void SetDelimitIdentifier(bool delimitIdentifier) => _delimitIdentifier = delimitIdentifier;

    public void SetDynamicConnection(bool dynamicConnection) => _dynamicConnection = dynamicConnection;

    public void SetUseRequestSettings(bool useRequestSettings) => _useRequestSettings = useRequestSettings;

    public bool CanConnect => _canConnect;

    public TransactionId TransactionId => _transactionId;

    public TransactionStatus TransactionStatus => _status;

    public bool DelimitIdentifier => _delimitIdentifier;

    public string Ojsyntax => _ojSyntax;

    public int CaseConversion => _caseConversion;
}
