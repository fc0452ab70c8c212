using System.Text.Json.Serialization;
using PowerServer.Core;

/// <summary>
/// The reply to a connect: whether the connection opened, the transaction it began, and the
/// settings the client uses on it.
/// </summary>
internal sealed class ConnectionCheckResult : BaseResult, IConnetionResult
{
    private readonly TransactionOutcome _outcome;

    protected override ResultEnvelope CreatePayload() => new ConnectionPayload(this);

    public ConnectionCheckResult(RequestMainDataBase reqData, TransactionOutcome outcome) : base(reqData, outcome)
    {
        // A null outcome becomes one built with false, so the getters below never dereference
        // null. The base still receives the original argument, null included.
        _outcome = outcome ?? new TransactionOutcome(false);
        // With no transaction id, the transaction info gets a null id rather than an empty string.
        transactionInfo.TransactionId = _outcome.TransactionId?.ToString();
    }

    public bool CanConnect => _outcome.CanConnect;

    public TransactionId TransactionId => _outcome.TransactionId;

    public TransactionStatus TransactionStatus => _outcome.TransactionStatus;

    public bool DelimitIdentifier => _outcome.DelimitIdentifier;

    public string Ojsyntax => _outcome.Ojsyntax;

    public int CaseConversion => _outcome.CaseConversion;

    private sealed class ConnectionPayload : ResultEnvelope
    {
        /// <summary>
        /// TransactionId, TransactionStatus and CaseConversion are exposed on the result but never
        /// written to this payload.
        /// </summary>
        public ConnectionPayload(ConnectionCheckResult result) : base(result)
        {
            CanConnect = result.CanConnect;
            DelimitIdentifier = result.DelimitIdentifier;
            Ojsyntax = result.Ojsyntax;
        }

        [JsonPropertyOrder(20)]
        public bool CanConnect { get; }

        [JsonPropertyOrder(21)]
        public bool DelimitIdentifier { get; }

        [JsonPropertyOrder(22)]
        public string Ojsyntax { get; }
    }
}
