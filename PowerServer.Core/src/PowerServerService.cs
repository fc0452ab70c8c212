/*
 * Acts as a single entry point that hands each database operation to the injected request handler
 * and exposes the session, licence, statistics, transaction and configuration clients plus the
 * current options. Each operation method only picks a handler method and returns its task without
 * awaiting it, so results and errors come straight from the handler. The handler is fetched
 * through ResolveHandler on every call.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(IPowerServerService))]
internal sealed partial class PowerServerService : IPowerServerService
{
    /// <summary>
    /// 存取PowerServer設定相關屬性
    /// </summary>
    private readonly IOptionsMonitor<PowerServerOptions> options;
    private readonly IRequestHandler requestHandler;
    private readonly IPowerServerSessionClient sessionClient;
    private readonly IPowerServerLicenseClient licenseClient;
    private readonly IPowerServerStatisticsClient statisticsClient;
    private readonly IPowerServerTransactionClient transactionClient;
    private readonly IPowerServerConfigurationClient configurationClient;

    public PowerServerService(IRequestHandler requestHandler, IPowerServerSessionClient powerServerSessionClient, IPowerServerLicenseClient powerServerLicenseClient, IPowerServerStatisticsClient powerServerStatisticsClient, IPowerServerTransactionClient powerServerClient, IPowerServerConfigurationClient powerServerConfigurationClient, IOptionsMonitor<PowerServerOptions> options)
    {
        this.options = options;
        this.requestHandler = requestHandler;
        this.sessionClient = powerServerSessionClient;
        this.licenseClient = powerServerLicenseClient;
        this.statisticsClient = powerServerStatisticsClient;
        this.transactionClient = powerServerClient;
        this.configurationClient = powerServerConfigurationClient;
    }

    public IPowerServerSessionClient SessionClient
    {
        get
        {
            return this.sessionClient;
        }
    }
    public IPowerServerLicenseClient LicenseClient
    {
        get
        {
            return this.licenseClient;
        }
    }
    public IPowerServerStatisticsClient StatisticsClient
    {
        get
        {
            return this.statisticsClient;
        }
    }
    public IPowerServerTransactionClient TransactionClient
    {
        get
        {
            return this.transactionClient;
        }
    }
    public IPowerServerConfigurationClient ConfigurationClient
    {
        get
        {
            return this.configurationClient;
        }
    }
    public PowerServerOptions PowerServerOptions
    {
        get
        {
            // CurrentValue is read on each access, so reloaded options show up here without
            // rebuilding the service.
            return this.options.CurrentValue;
        }
    }

    /// <summary>
    /// Opening a transaction, connecting, and testing a connection take the same request and call
    /// different handler methods, so swapping them changes which operation runs.
    /// </summary>
    public Task<ITransactionResult> CreateTransactionFromPbTransactionAsync(RequestConnect request)
    {
        return this.ResolveHandler().OpenTransactionAsync(request);
    }

    public Task<ITransactionResult> CommitAndCreateTransactionAsync(RequestCommit request)
    {
        // Commit goes to the handler's session commit method, not to an Execute overload, and
        // returns a transaction result like the open call above.
        return this.ResolveHandler().CommitSessionAsync(request);
    }

    public Task<IConnetionResult> ConnectAndCreateTransactionAsync(RequestConnect request)
    {
        return this.ResolveHandler().ConnectAsync(request);
    }

    public Task<IConnetionResult> TestConnectionAsync(RequestConnect request)
    {
        return this.ResolveHandler().ConnectApplicationAsync(request);
    }

    public Task<ITransactionResult> RollbackAndCreateTransactionAsync(RequestRollback request)
    {
        return this.ResolveHandler().RollbackSessionAsync(request);
    }

    public Task<ITransactionResult> DisconnectAsync(RequestDisconnect request)
    {
        // Like most operations below, disconnect uses an Execute overload that the compiler picks
        // by the request's static type. Changing a parameter's type here changes which overload
        // runs.
        return this.ResolveHandler().Execute(request);
    }

    /// <summary>
    /// The string overload of Execute here serves a data queue, while ESqlCommandAsync hands its
    /// SQL text to ExecuteCommand.
    /// </summary>
    public Task<IDataQueueResult> DataQueueImplementAsync(string dataQueueStr)
    {
        return this.ResolveHandler().Execute(dataQueueStr);
    }

    public Task<IDataWindowCompositeList> DataWindowCompositeRetrieveAsync(RequestDataWindowRetrieves request)
    {
        // Composite retrieve results come back as IDataWindowCompositeList, the interface that
        // CompositeListResponse implements.
        return this.ResolveHandler().Execute(request);
    }

    public Task<IDataWindowReselectRowResult> DataWindowReselectRowAsync(RequestDataWindowReselectRow request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<IDataWindowUpdateResult> DataStoreUpdateAsync(RequestDataWindowUpdate request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<IUpdateBlobResult> ESqlUpdateBlobAsync(RequestESqlUpdateBlob request)
    {
        return this.ResolveHandler().Execute(request);
    }
    public Task<IUpdateBlobResult> ESqlUpdateBlobAsync(string sqlStatement, IList<KeyValuePair<Encoding,object>> blobValueSet)
    {
        // This overload takes raw SQL text and a list pairing each blob value with an encoding,
        // instead of a request object.
        return this.ResolveHandler().Execute(sqlStatement, blobValueSet);
    }
    public Task<ICommandResult> ESqlCommandAsync(string sqlStatement)
    {
        return this.ResolveHandler().ExecuteCommand(sqlStatement);
    }

    public Task<ICommandResult> ESqlInsertAsync(RequestESqlInsert request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<ICommandResult> ESqlDeleteAsync(RequestESqlDelete request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<ICommandResult> ESqlUpdateAsync(RequestESqlUpdate request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<ISelectBlobResult> ESqlSelectBlobAsync(RequestESqlSelectBlob request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<IQueryResult> ESqlSelectOneAsync(RequestESqlSelect request)
    {
        // Select-one and select share RequestESqlSelect but use different handler methods: this
        // one calls ExecuteStatement, while ESqlSelectAsync below calls Execute.
        return this.ResolveHandler().ExecuteStatement(request);
    }
    public Task<IQueryResult> ESqlSelectAsync(RequestESqlSelect request)
    {
        return this.ResolveHandler().Execute(request);
    }
    public Task<IStoreProcedureResult> EStoreProcedureAsync(RequestESqlProcedure request)
    {
        // Both procedure calls take RequestESqlProcedure. ExecuteProcedureAsync returns a plain
        // procedure result, while the Execute overload below returns a result with result sets.
        return this.ResolveHandler().ExecuteProcedureAsync(request);
    }

    public Task<IStoreProcedureResultSet> EStoreProcedureReturnResultSetAsync(RequestESqlProcedure request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<ICursorResult> ECursorAsync(RequestESqlCursor request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<IDynamicSqlStatementResult> DynamicSqlStatementAsync(RequestDynamicSql request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<IDynamicSqlStatementResult> DynamicDescribeAsync(RequestDynamicSql request)
    {
        // Describe and statement share RequestDynamicSql and the same result type, so only the
        // choice between ExecuteStatement and Execute tells them apart.
        return this.ResolveHandler().ExecuteStatement(request);
    }

    public Task<IRpcProcedureResultSet> RpcFunctionAsync(RequestRpcProcedure request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<ITransactionResult> UpdateTransactionPropertiesAsync(RequestSetTransaction request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<ISyntaxFromSqlResult> SyntaxFromSqlAsync(RequestSyntaxFromSql request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<IMergeRequestResult> MergeRequestAsync(RequestMerge request)
    {
        return this.ResolveHandler().Execute(request);
    }

    public Task<ISqlPreviewResult> SqlPreviewAsync(RequestSqlPreview request)
    {
        return this.ResolveHandler().Execute(request);
    }
}

internal sealed partial class PowerServerService
{
    /// <summary>
    /// Every operation above reaches the handler through this method, so it is the one place where
    /// the handler in use is chosen.
    /// </summary>
    private IRequestHandler ResolveHandler() => this.requestHandler;
}
