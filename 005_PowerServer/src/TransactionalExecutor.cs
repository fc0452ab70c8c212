using PowerServer.Shared;

/// <summary>
/// Holds the data handler, transaction processor and service it is given; it only stores them and
/// creates none itself.
/// </summary>
[Injection]
internal sealed class TransactionalExecutor
{
    private readonly DataRequestHandler dataRequestHandler;
    private readonly TransactionProcessor transactionProcessor;
    private readonly ServiceBase service;

    public TransactionalExecutor(DataRequestHandler dataRequestHandler, TransactionProcessor transactionProcessor, ServiceBase service)
    {
        this.dataRequestHandler = dataRequestHandler;
        this.transactionProcessor = transactionProcessor;
        this.service = service;
    }
}
