using PowerServer.Core;

/// <summary>
/// Binds a key to a transaction id and its wrapper.
/// </summary>
internal sealed class TransactionContext
{
    private readonly string _key;
    private readonly TransactionId _transactionId;
    private readonly TransactionWrapper _transaction;

    public TransactionContext(string key, TransactionId transactionId, TransactionWrapper transaction)
    {
        _key = key;
        _transactionId = transactionId;
        _transaction = transaction;
    }

    public string GetKey() => _key;

    public TransactionId GetName() => _transactionId;

    public TransactionWrapper GetConnection() => _transaction;

    /// <summary>
    /// Returns the wrapper's application name.
    /// </summary>
    public string GetOptions() => _transaction.GetApplicationName();

    /// <summary>
    /// The wrapper is itself a ConnectionRequest, so this returns the same object as GetConnection.
    /// </summary>
    public ConnectionRequest GetConnectionRequest() => _transaction;
}
