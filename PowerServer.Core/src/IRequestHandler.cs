/*
 * Declares the asynchronous operations a request handler offers, mostly Execute overloads that the
 * compiler picks by the request's static type, each returning a Task of a result interface. Some
 * requests also have a second, named method: ExecuteStatement for dynamic SQL and selects,
 * CommitSessionAsync and RollbackSessionAsync beside the commit and rollback overloads, and
 * ExecuteProcedureAsync, which returns one procedure result rather than a result set.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using PowerServer.Core;

internal interface IRequestHandler
{
    Task<ITransactionResult> Execute(RequestCommit request);

    Task<ITransactionResult> CommitSessionAsync(RequestCommit request);

    Task<IDataWindowCompositeList> Execute(RequestDataWindowRetrieves request);

    Task<IDataWindowReselectRowResult> Execute(RequestDataWindowReselectRow request);

    Task<IDataWindowUpdateResult> Execute(RequestDataWindowUpdate request);

    Task<ITransactionResult> Execute(RequestDisconnect request);

    Task<IDynamicSqlStatementResult> Execute(RequestDynamicSql request);

    Task<IDynamicSqlStatementResult> ExecuteStatement(RequestDynamicSql request);

    Task<ICursorResult> Execute(RequestESqlCursor request);

    Task<ICommandResult> Execute(RequestESqlDelete request);

    Task<ICommandResult> Execute(RequestESqlInsert request);

    Task<IQueryResult> Execute(RequestESqlSelect request);

    Task<IQueryResult> ExecuteStatement(RequestESqlSelect request);

    Task<ISelectBlobResult> Execute(RequestESqlSelectBlob request);

    Task<ICommandResult> Execute(RequestESqlUpdate request);

    Task<IUpdateBlobResult> Execute(RequestESqlUpdateBlob request);

    /// <summary>
    /// Each parameter value is paired with an Encoding in a list rather than a dictionary, so order
    /// is kept and the same Encoding may appear more than once.
    /// </summary>
    Task<IUpdateBlobResult> Execute(string statement, IList<KeyValuePair<Encoding, object>> parameters);

    Task<ITransactionResult> Execute(RequestRollback request);

    Task<ITransactionResult> RollbackSessionAsync(RequestRollback request);

    Task<IStoreProcedureResultSet> Execute(RequestESqlProcedure request);

    Task<IStoreProcedureResult> ExecuteProcedureAsync(RequestESqlProcedure request);

    Task<IRpcProcedureResultSet> Execute(RequestRpcProcedure request);

    Task<ISyntaxFromSqlResult> Execute(RequestSyntaxFromSql request);

    /// <summary>
    /// Three methods take the same RequestConnect: the application-level connect, the plain
    /// connect, and OpenTransactionAsync, which returns an ITransactionResult instead.
    /// </summary>
    Task<IConnetionResult> ConnectApplicationAsync(RequestConnect request);

    Task<IConnetionResult> ConnectAsync(RequestConnect request);

    Task<ITransactionResult> OpenTransactionAsync(RequestConnect request);

    Task<ITransactionResult> Execute(RequestSetTransaction request);

    Task<IMergeRequestResult> Execute(RequestMerge request);

    Task<ISqlPreviewResult> Execute(RequestSqlPreview request);

    /// <summary>
    /// A data queue and a bare statement come without a request that names their session.
    /// </summary>
    Task<IDataQueueResult> Execute(string dataQueue);

    Task<ICommandResult> ExecuteCommand(string statement);
}
