/*
 * Runs one database request. It builds a data context for the request's connection and hands it to
 * the dynamic request handler. It then picks the processor for the handler's target and executes
 * through a TransactionExecutor that wraps a DatabaseTransaction over that same context.
 */
using PowerServer.Core;
using PowerServer.Shared;
using System.Threading;
using System.Threading.Tasks;

[Injection]
internal sealed class DataRequestHandler
{
    private readonly StatisticsLogger _logging;
    private readonly ServiceFactoryMap _factory;
    private readonly IDataContextFactory _dataContextFactory;
    private readonly HostEnvironment _hostEnvironment;

    public DataRequestHandler(
        StatisticsLogger logging,
        ServiceFactoryMap factory,
        IDataContextFactory dataContextFactory,
        HostEnvironment hostEnvironment)
    {
        _logging = logging;
        _factory = factory;
        _dataContextFactory = dataContextFactory;
        _hostEnvironment = hostEnvironment;
    }

    public async Task ProcessRequestAsync(TransactionContext request, DynamicRequestHandler requestContext, CancellationToken cancellationToken)
    {
        // The connection must be a ConnectionRequest; any other type makes this cast throw before
        // anything else runs.
        var dataContext = await _dataContextFactory.CreateAsync((ConnectionRequest)request.GetConnection(), cancellationToken);
        // This is set before execution, so requestContext and the DatabaseTransaction below hold
        // the same data context.
        requestContext.SetDataContext(dataContext);

        _logging.LogTrace($"Handled database request [TransactionId: {requestContext.GetTarget().TransactionId}, DataFormat: {requestContext.GetTarget().GetDataFormat()}, dbRequestKind: {requestContext.GetTarget().GetRequestKind()}].");

        // Statistics are looked up by the request's name, the same name the DatabaseTransaction is
        // given.
        var statistics = _hostEnvironment.GetStatistics(request.GetName());
        var processor = _factory.GetTransactionContext(requestContext.GetTarget());

        var executor = new TransactionExecutor(
            new DatabaseTransaction(request.GetName(), dataContext, statistics, request.GetConnection(), request.GetOptions(), _logging),
            _logging);
        await executor.ExecuteRequestAsync(requestContext, processor, cancellationToken);
    }
}
