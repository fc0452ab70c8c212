/*
 * Runs a dynamic request inside the transaction named by its id. Whether the transaction's
 * connection is long-lived decides between the transaction processor and the data request handler.
 * Statistics are set up before the run and travel with the handler, and on either path the
 * handler's result is returned.
 */
using PowerServer.Shared;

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

    /// <summary>
    /// Runs a request in the transaction it names: on the transaction's own connection when it holds
    /// a long connection, on a connection of its own otherwise. A failure becomes the request's
    /// result.
    /// </summary>
    public async Task<ResultBase> ExecuteAsync(DynamicRequestBase request, CancellationToken cancellationToken)
    {
        // The cast throws if the injected service is not a RequestStatisticsService. It sits
        // outside the try, so such an exception reaches the caller directly.
        var statisticsService = (RequestStatisticsService)service;
        var statistics = new RequestStatistics(statisticsService, statisticsService.GetLogger());
        statistics.SetTransaction(request.TransactionId, request.GetModuleOrModelName(), request.GetDataFormat());
        var handler = new DynamicRequestHandler(request, statistics);
        try
        {
            var context = transactionProcessor.GetContext(request.TransactionId);
            // An unknown id throws here, and the catch below turns that into an error result.
            if (context is null)
            {
                throw new InvalidOperationException(string.Format(Localization.InvalidTransactionId(), request.TransactionId));
            }
            if (context.GetConnection().UseLongConnection())
            {
                await transactionProcessor.HandleTransactionStartAsync(request.TransactionId, handler, cancellationToken);
            }
            else
            {
                await dataRequestHandler.ProcessRequestAsync(context, handler, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            // The exception becomes the result, so callers receive a result object instead of an
            // exception.
            handler.Result = new SqlErrorResult(ex);
        }
        // A run that ends without setting a result yields a no-data error.
        return handler.Result ?? new SqlErrorResult(Messages.NoDataFound());
    }
}
