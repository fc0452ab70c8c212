using System.Threading.Tasks;

namespace PowerServer.Core;

/// <summary>
/// The server API's jobs: sessions, transactions, DataWindows, embedded and dynamic SQL,
/// procedures, merged requests and SQL preview.
/// </summary>
public interface IPowerServerService
{
    IPowerServerSessionClient SessionClient { get; }

    /// <summary>
    /// This returns ITransactionResult, while ConnectAndCreateTransactionAsync and
    /// TestConnectionAsync take the same request type and return IConnetionResult.
    /// </summary>
    Task<ITransactionResult> CreateTransactionFromPbTransactionAsync(RequestConnect request);

    Task<ITransactionResult> CommitAndCreateTransactionAsync(RequestCommit request);

    Task<IConnetionResult> ConnectAndCreateTransactionAsync(RequestConnect request);

    Task<IConnetionResult> TestConnectionAsync(RequestConnect request);

    Task<ITransactionResult> RollbackAndCreateTransactionAsync(RequestRollback request);

    Task<ITransactionResult> DisconnectAsync(RequestDisconnect request);

    Task<IDataWindowCompositeList> DataWindowCompositeRetrieveAsync(RequestDataWindowRetrieves request);

    Task<IDataWindowReselectRowResult> DataWindowReselectRowAsync(RequestDataWindowReselectRow request);

    Task<IDataWindowUpdateResult> DataStoreUpdateAsync(RequestDataWindowUpdate request);

    Task<IUpdateBlobResult> ESqlUpdateBlobAsync(RequestESqlUpdateBlob request);

    Task<ICommandResult> ESqlInsertAsync(RequestESqlInsert request);

    Task<ICommandResult> ESqlDeleteAsync(RequestESqlDelete request);

    Task<ICommandResult> ESqlUpdateAsync(RequestESqlUpdate request);

    Task<ISelectBlobResult> ESqlSelectBlobAsync(RequestESqlSelectBlob request);

    /// <summary>
    /// This shares its request and result types with ESqlSelectAsync; only the method chosen
    /// separates the two.
    /// </summary>
    Task<IQueryResult> ESqlSelectOneAsync(RequestESqlSelect request);

    Task<IQueryResult> ESqlSelectAsync(RequestESqlSelect request);

    /// <summary>
    /// This shares RequestESqlProcedure with EStoreProcedureReturnResultSetAsync; the two methods
    /// differ in their result types.
    /// </summary>
    Task<IStoreProcedureResult> EStoreProcedureAsync(RequestESqlProcedure request);

    Task<IStoreProcedureResultSet> EStoreProcedureReturnResultSetAsync(RequestESqlProcedure request);

    Task<ICursorResult> ECursorAsync(RequestESqlCursor request);

    /// <summary>
    /// DynamicDescribeAsync takes the same request and returns the same base result type, which the
    /// select and non-select result interfaces extend.
    /// </summary>
    Task<IDynamicSqlStatementResult> DynamicSqlStatementAsync(RequestDynamicSql request);

    Task<IDynamicSqlStatementResult> DynamicDescribeAsync(RequestDynamicSql request);

    Task<IRpcProcedureResultSet> RpcFunctionAsync(RequestRpcProcedure request);

    Task<ITransactionResult> UpdateTransactionPropertiesAsync(RequestSetTransaction request);

    Task<ISyntaxFromSqlResult> SyntaxFromSqlAsync(RequestSyntaxFromSql request);

    Task<IMergeRequestResult> MergeRequestAsync(RequestMerge request);

    Task<ISqlPreviewResult> SqlPreviewAsync(RequestSqlPreview request);
}
