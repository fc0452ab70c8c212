/*
 * Starts work on a stored transaction by fetching its model from the ContextRegistry and failing
 * if loading failed. It marks the transaction when the procedure rules call for it. It then routes
 * to either the table-update handler or the execution handler, using the context chosen for the
 * request's target.
 */
using PowerServer.Core;
using PowerServer.Shared;
using System;
using System.Threading;
using System.Threading.Tasks;

[Injection]
internal sealed class TransactionProcessor
{
    private readonly ServiceFactoryMap _contextFactory;
    private readonly ContextRegistry _transactionStorage;

    public TransactionProcessor(
        ServiceFactoryMap contextFactory,
        ContextRegistry transactionStorage)
    {
        _contextFactory = contextFactory;
        _transactionStorage = transactionStorage;
    }

    public async Task HandleTransactionStartAsync(TransactionId transactionId, DynamicRequestHandler requestContext, CancellationToken cancellationToken)
    {
        var model = await _transactionStorage.GetTransactionModelAsync(transactionId, cancellationToken);
        // A failed lookup is rethrown as InvalidOperationException, carrying only the original
        // message.
        if (!model.IsSuccess)
        {
            throw new InvalidOperationException(model.FailedException.Message);
        }

        // Without a request model this defaults to true.
        bool procNoTransaction = model.GetRequestModel()?.GetConfig().ProcedureInTransaction ?? true;
        if (ProcedureTransactionRules.ProcedureNoTransaction(requestContext.GetTarget(), procNoTransaction))
        {
            model.GetTransactionModel().SetTransaction(true);
        }

        var transactionContext = _contextFactory.GetTransactionContext(requestContext.GetTarget());

        // The table-update path runs only when the table changed and is not yet updated; every
        // other combination goes to ExecutionHandler.
        if (!model.GetTransactionModel().IsUpdateTable() && model.GetTransactionModel().IsChangeTable())
        {
            await model.GetTransactionModel().UpdateTableHandler(transactionContext, requestContext, cancellationToken);
        }
        else
        {
            await model.GetTransactionModel().ExecutionHandler(transactionContext, requestContext, cancellationToken);
        }
    }

    public TransactionContext GetContext(TransactionId transactionId) => _transactionStorage.GetContext(transactionId);
}
