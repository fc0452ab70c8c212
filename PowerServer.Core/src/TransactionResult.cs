/*
 * Records a transaction outcome. The constructor stores success, the transaction id and its
 * status, and the two methods named after those types return the stored values, which have no
 * setters here.
 */
using PowerServer.Core;

internal sealed class TransactionResult : ResultBase
{
    private readonly TransactionId _transactionId;
    private readonly TransactionStatus _transactionStatus;

    public TransactionResult(bool isSuccess, TransactionId transactionId, TransactionStatus transactionStatus)
    {
        IsSuccess = isSuccess;
        _transactionId = transactionId;
        _transactionStatus = transactionStatus;
    }

    public TransactionId TransactionId() => _transactionId;

    public TransactionStatus TransactionStatus() => _transactionStatus;
}
