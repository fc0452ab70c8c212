namespace PowerServer.Core;

/// <summary>
/// The SQL outcome of a request in the transaction it ran in.
/// </summary>
public interface IResponseTransaction
{
    int SQLCode { get; }

    int SQLDBCode { get; }

    string SQLErrText { get; }

    int SQLNRows { get; }

    string SQLReturnData { get; }

    string TransactionId { get; }

    string TransactionName { get; }
}
