/*
 * Translates client protocol requests into commands for TransactionCoordinator and wraps each
 * outcome in a response type that also carries a session validation result. Each public handler
 * first validates the secure session through CheckSessionAsync, using an operation string from
 * StringResolver. Only when that check passes does it build a command stamped with the request's
 * transaction id and await the coordinator. Execute(RequestMerge) splits a combined request and
 * routes each part back to these handlers in order. Data-window retrievals go through
 * RetrieveDataWindowsAsync, which sends each entry to a parent, child or report path; these paths
 * share a per-call dictionary of successful states keyed by retrieve id, so later entries can
 * reuse earlier ones.
 */
using DallaVo.Data;
using Microsoft.Extensions.Logging;
using PowerServer.Core;
using PowerServer.Shared;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataFormat = RalmeLia.Data.DataFormat;

[Injection(typeof(IRequestHandler))]
internal sealed partial class RequestHandler : IRequestHandler
{
	/// <summary>
	/// Every command built in this class is executed through this coordinator, and so are commit,
	/// rollback, connect and disconnect.
	/// </summary>
	private readonly TransactionCoordinator transactionCoordinator;
	/// <summary>
	/// Used only by CheckSessionAsync to resolve the secure session token into a session result.
	/// </summary>
	private readonly SessionService sessionService;
	/// <summary>
	/// Classifies dynamic SQL text so that a declare type can be chosen before the query object is
	/// built.
	/// </summary>
	private readonly ISqlStatementAnalyzer sqlStatementAnalyzer;
	/// <summary>
	/// Used only by RetrieveReportAsync, to create a data store for a non-dynamic report object
	/// from its namespace and object name.
	/// </summary>
	private readonly IDataStoreFactory dataStoreFactory;
	private readonly ILogger logger;
	private readonly IRequestContext requestContext;

	public RequestHandler(TransactionCoordinator transactionCoordinator, SessionService sessionService, IRequestContext requestContext, ISqlStatementAnalyzer analyzer, IDataStoreFactory dataStoreFactory, ILoggerFactory loggerFactory)
	{
		this.transactionCoordinator = transactionCoordinator;
		this.sessionService = sessionService;
		this.requestContext = requestContext;
		this.sqlStatementAnalyzer = analyzer;
		this.dataStoreFactory = dataStoreFactory;
		this.logger = LoggerFactoryHelper.CreateLogger(loggerFactory);
	}

	/// <summary>
	/// Commits the request's transaction. CommitAsync is reached only when the session is valid,
	/// and it gets the session id and false as its third argument.
	/// </summary>
	public async Task<ITransactionResult> Execute(RequestCommit request)
	{
		TransactionResult result = null;
		string operation = StringResolver.Resolve(-1034315880);
		// Every call in this class passes CancellationToken.None, so none of this work can be
		// cancelled through a token supplied here.
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			// The transaction id is built from the request only after validation, so an invalid
			// session never reads request.Transaction.
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			result = await transactionCoordinator.CommitAsync(check.Session.SessionId, transactionId, false, CancellationToken.None);
		}

		// The response is built even when the session check failed; result is then null, and
		// Session carries the error code and message.
		return new TransactionResult2(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Same flow as Execute(RequestCommit), except for its operation string and passing true as
	/// CommitAsync's third argument.
	/// </summary>
	public async Task<ITransactionResult> CommitSessionAsync(RequestCommit request)
	{
		string secureSession = request.SecureSession;
		TransactionResult result = null;
		SessionCheck check = await CheckSessionAsync(secureSession, StringResolver.Resolve(-1034290550), request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			result = await transactionCoordinator.CommitAsync(check.Session.SessionId, transactionId, true, CancellationToken.None);
		}

		return new TransactionResult2(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Rollback counterpart of Execute(RequestCommit): RollbackAsync gets the session id, the
	/// transaction id and false.
	/// </summary>
	public async Task<ITransactionResult> Execute(RequestRollback request)
	{
		TransactionResult result = null;
		string operation = StringResolver.Resolve(-1034290439);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			result = await transactionCoordinator.RollbackAsync(check.Session.SessionId, transactionId, false, CancellationToken.None);
		}

		return new TransactionResult2(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Same as Execute(RequestRollback), except for its operation string and passing true to
	/// RollbackAsync.
	/// </summary>
	public async Task<ITransactionResult> RollbackSessionAsync(RequestRollback request)
	{
		TransactionResult result = null;
		string operation = StringResolver.Resolve(-1034315499);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			result = await transactionCoordinator.RollbackAsync(check.Session.SessionId, transactionId, true, CancellationToken.None);
		}

		return new TransactionResult2(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Disconnect is a synchronous coordinator call and receives only the transaction id, not the
	/// session id.
	/// </summary>
	public async Task<ITransactionResult> Execute(RequestDisconnect request)
	{
		TransactionResult result = null;
		string operation = StringResolver.Resolve(-1034290533);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			result = transactionCoordinator.Disconnect(transactionId);
		}

		return new TransactionResult2(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Content is read null-conditionally, so a request without Content passes nulls for the
	/// transaction name, cache group, cache name and transaction instead of throwing.
	/// PrepareResultAsync also gets the session id.
	/// </summary>
	public async Task<IConnetionResult> ConnectAsync(RequestConnect request)
	{
		TransactionOutcome outcome = null;
		string operation = StringResolver.Resolve(-1034315781);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			string transactionName = request.Content?.TransactionName;
			string cacheGroup = request.Content?.CacheGroup;
			string cacheName = request.Content?.CacheName;
			RequestConnectTransaction transaction = request.Content?.Transaction;
			outcome = await transactionCoordinator.PrepareResultAsync(check.Session.SessionId, request.AppName, transactionName, cacheGroup, cacheName, transaction, CancellationToken.None);
		}

		return new ConnectionCheckResult(request, outcome) { Session = check.Session };
	}

	/// <summary>
	/// Same field extraction as ConnectAsync, but InitializeConnectionAsync gets no session id;
	/// here the session is only validated, not forwarded.
	/// </summary>
	public async Task<IConnetionResult> ConnectApplicationAsync(RequestConnect request)
	{
		TransactionOutcome outcome = null;
		string operation = StringResolver.Resolve(-1034315428);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			string transactionName = request.Content?.TransactionName;
			string cacheGroup = request.Content?.CacheGroup;
			string cacheName = request.Content?.CacheName;
			RequestConnectTransaction transaction = request.Content?.Transaction;
			outcome = await transactionCoordinator.InitializeConnectionAsync(request.AppName, transactionName, cacheGroup, cacheName, transaction, CancellationToken.None);
		}

		return new ConnectionCheckResult(request, outcome) { Session = check.Session };
	}

	/// <summary>
	/// Uses the same content fields as ConnectAsync, but returns a transaction result;
	/// CreateTransactionAsync gets the session id together with those fields.
	/// </summary>
	public async Task<ITransactionResult> OpenTransactionAsync(RequestConnect request)
	{
		TransactionResult result = null;
		string operation = StringResolver.Resolve(-1034315972);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			string transactionName = request.Content?.TransactionName;
			string cacheGroup = request.Content?.CacheGroup;
			string cacheName = request.Content?.CacheName;
			RequestConnectTransaction transaction = request.Content?.Transaction;
			result = await transactionCoordinator.CreateTransactionAsync(check.Session.SessionId, request.AppName, transactionName, cacheGroup, cacheName, transaction, CancellationToken.None);
		}

		return new TransactionResult2(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Builds one ProcedureCall per SQL statement, in request order, and sends all of them in a
	/// single SqlPreviewCommand together with table, procedure flag, action and column lists.
	/// </summary>
	public async Task<ISqlPreviewResult> Execute(RequestSqlPreview request)
	{
		ResultBase result = null;
		SessionCheck check = await CheckSessionAsync(request.SecureSession, StringResolver.Resolve(-1034290027), request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			List<ProcedureCall> calls = new List<ProcedureCall>();
			foreach (RequestSqlPreviewSqlStatement statement in request.Content.SqlStatements)
			{
				// Only ParameterValue is kept from each parameter; for a statement with parameters
				// p1 and p2 the call gets new object[] { p1.ParameterValue, p2.ParameterValue }.
				object[] parameters = statement.Parameters.Select(parameter => parameter.ParameterValue).ToArray();
				calls.Add(new ProcedureCall(statement.SqlStatement, parameters));
			}

			SqlPreviewCommand command = new SqlPreviewCommand(request.AppName, request.NamespaceName, request.Content.TableName, request.Content.IsProcedure, request.Content.Action, request.Content.KeyColumns, request.Content.ReturnValueColumns, calls)
			{
				TransactionId = transactionId
			};
			result = await transactionCoordinator.ExecuteAsync(command, CancellationToken.None);
		}

		return new SqlPreviewResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// The SQL is named by SqlId within the module or model, not sent as text. The parameters go
	/// through ToDescriptors and then ToValues to become a plain value array.
	/// </summary>
	public async Task<ICommandResult> Execute(RequestESqlInsert request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315764);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			// The same two-step conversion, descriptors first and then values, is used by every
			// embedded-SQL handler below.
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			TripleStringQuery query = new TripleStringQuery(request.AppName, request.NamespaceName, request.Content.ModuleOrModelName)
			{
				TransactionId = transactionId
			};
			query.SetSqlId(request.Content.SqlId);
			query.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(query, CancellationToken.None);
		}

		return new CommandResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Builds the same TripleStringQuery shape as the insert handler; only the operation string
	/// differs.
	/// </summary>
	public async Task<ICommandResult> Execute(RequestESqlUpdate request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315351);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			TripleStringQuery query = new TripleStringQuery(request.AppName, request.NamespaceName, request.Content.ModuleOrModelName)
			{
				TransactionId = new TransactionId(request.Transaction.TransactionId)
			};
			query.SetSqlId(request.Content.SqlId);
			query.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(query, CancellationToken.None);
		}

		return new CommandResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Identical in shape to the insert and update handlers, with its own operation string.
	/// </summary>
	public async Task<ICommandResult> Execute(RequestESqlDelete request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315751);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			TripleStringQuery query = new TripleStringQuery(request.AppName, request.NamespaceName, request.Content.ModuleOrModelName)
			{
				TransactionId = new TransactionId(request.Transaction.TransactionId)
			};
			query.SetSqlId(request.Content.SqlId);
			query.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(query, CancellationToken.None);
		}

		return new CommandResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Executes the select as a DynamicRequest. Execute(RequestMerge) routes ESQLSelect entries
	/// here.
	/// </summary>
	public async Task<IQueryResult> Execute(RequestESqlSelect request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315677);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			string modelName = request.Content.ModuleOrModelName;
			string sqlId = request.Content.SqlId;
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			DynamicRequest query = new DynamicRequest(request.AppName, request.NamespaceName, modelName)
			{
				TransactionId = transactionId
			};
			query.SetSqlId(sqlId);
			query.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(query, CancellationToken.None);
		}

		return new QueryResultWrapper(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Handles the entries that Execute(RequestMerge) tags ESQLSelectOne. It uses
	/// TripleStringStatement instead of DynamicRequest but returns the same QueryResultWrapper
	/// type.
	/// </summary>
	public async Task<IQueryResult> ExecuteStatement(RequestESqlSelect request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315343);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			string modelName = request.Content?.ModuleOrModelName;
			string sqlId = request.Content.SqlId;
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content?.SqlParameters));
			TripleStringStatement statement = new TripleStringStatement(request.AppName, request.NamespaceName, modelName)
			{
				TransactionId = transactionId
			};
			statement.SetSqlId(sqlId);
			statement.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(statement, CancellationToken.None);
		}

		return new QueryResultWrapper(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Blob select sent as a SimpleParameterizedCommand, with the same SqlId and parameter
	/// conversion as the other embedded-SQL handlers.
	/// </summary>
	public async Task<ISelectBlobResult> Execute(RequestESqlSelectBlob request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315690);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			SimpleParameterizedCommand command = new SimpleParameterizedCommand(request.AppName, request.NamespaceName, request.Content.ModuleOrModelName)
			{
				TransactionId = transactionId
			};
			command.SetSqlId(request.Content.SqlId);
			command.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(command, CancellationToken.None);
		}

		return new SelectBlobResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Blob update sent as a NamedMessage, with the same SqlId and parameter conversion.
	/// </summary>
	public async Task<IUpdateBlobResult> Execute(RequestESqlUpdateBlob request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315364);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			NamedMessage message = new NamedMessage(request.AppName, request.NamespaceName, request.Content.ModuleOrModelName)
			{
				TransactionId = transactionId
			};
			message.SetSqlId(request.Content.SqlId);
			message.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(message, CancellationToken.None);
		}

		return new UpdateBlobResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Execute(RequestMerge) sends both stored-procedure entry types here. StoredProcedureResult is
	/// created with true as its third argument.
	/// </summary>
	public async Task<IStoreProcedureResultSet> Execute(RequestESqlProcedure request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315469);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			string modelName = request.Content.ModuleOrModelName;
			TripleStringRequest procedure = new TripleStringRequest(request.AppName, request.NamespaceName, modelName)
			{
				TransactionId = transactionId
			};
			procedure.SetSqlId(request.Content.SqlId);
			procedure.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(procedure, CancellationToken.None);
		}

		return new StoredProcedureResult(request, result, true) { Session = check.Session };
	}

	/// <summary>
	/// Uses NamedRequest and returns StoredProcedureResult2. Execute(RequestMerge) never calls this
	/// method.
	/// </summary>
	public async Task<IStoreProcedureResult> ExecuteProcedureAsync(RequestESqlProcedure request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315308);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			string modelName = request.Content.ModuleOrModelName;
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			NamedRequest procedure = new NamedRequest(request.AppName, request.NamespaceName, modelName);
			procedure.SetSqlId(request.Content.SqlId);
			procedure.TransactionId = transactionId;
			procedure.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(procedure, CancellationToken.None);
		}

		return new StoredProcedureResult2(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Opens a cursor through a DeclareRequest built from SqlId and converted parameters.
	/// </summary>
	public async Task<ICursorResult> Execute(RequestESqlCursor request)
	{
		ResultBase result = null;
		SessionCheck check = await CheckSessionAsync(request.SecureSession, StringResolver.Resolve(-1034315573), request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			string modelName = request.Content.ModuleOrModelName;
			DeclareRequest declare = new DeclareRequest(request.AppName, request.NamespaceName, modelName)
			{
				TransactionId = transactionId
			};
			declare.SetSqlId(request.Content.SqlId);
			declare.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(declare, CancellationToken.None);
		}

		return new CursorResult(request, result) { Session = check.Session };
	}

	public async Task<IRpcProcedureResultSet> Execute(RequestRpcProcedure request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315402);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			// An RPC call has no module or model name, so string.Empty is passed and the target
			// comes from SetFunctionName instead of a SqlId.
			TaggedMessage message = new TaggedMessage(request.AppName, request.NamespaceName, string.Empty)
			{
				TransactionId = transactionId
			};
			message.SetFunctionName(request.Content.FunctionName);
			message.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(message, CancellationToken.None);
		}

		return new ProcedureResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Sends the raw SQL text, not a SqlId, in a SchemaRequest with an empty model name.
	/// </summary>
	public async Task<ISyntaxFromSqlResult> Execute(RequestSyntaxFromSql request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315416);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			SchemaRequest schema = new SchemaRequest(request.AppName, request.NamespaceName, string.Empty)
			{
				TransactionId = new TransactionId(request.Transaction.TransactionId)
			};
			schema.SetSql(request.Content.SqlText);
			schema.SetExtendedAttributes(request.Content.GetExtendedAttributes);
			result = await transactionCoordinator.ExecuteAsync(schema, CancellationToken.None);
		}

		return new SyntaxFromSqlResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// The SQL type is analyzed before the session check, so classification runs even for an
	/// invalid session. The resulting declare type also shapes the response through
	/// CreateDynamicSqlResult.
	/// </summary>
	public async Task<IDynamicSqlStatementResult> Execute(RequestDynamicSql request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315585);
		SqlType sqlType = sqlStatementAnalyzer.GetSqlStatementType(request.Content.DynamicSql);
		// EmptyRecord.GetDeclareType maps the analyzed SqlType to the declare type used both for
		// choosing the query class and in the response.
		DynamicDeclareType declareType = EmptyRecord.GetDeclareType(sqlType);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
			string modelName = request.Content.ModuleOrModelName;
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			DynamicQueryBase query;
			// Both SelectCommand and the enum's default value use BasicConnectionInfo; every other
			// declare type uses LabeledText. Both assignments go into DynamicQueryBase, so the
			// rest of the setup is shared.
			if (declareType == DynamicDeclareType.SelectCommand || declareType == default)
			{
				query = new BasicConnectionInfo(request.AppName, request.NamespaceName, modelName);
			}
			else
			{
				query = new LabeledText(request.AppName, request.NamespaceName, modelName);
			}

			query.TransactionId = transactionId;
			// The declare type chosen above is also stored on the query, so the executor sees the
			// same classification.
			query.SetDynamicSql(request.Content.DynamicSql);
			query.SetDeclareType(declareType);
			query.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(query, CancellationToken.None);
		}

		return CreateDynamicSqlResult(request, declareType, result, check.Session);
	}

	/// <summary>
	/// Always builds a LabeledNote, whatever the declare type; Execute(RequestMerge) sends only
	/// DynamicDescribe entries here. Unlike Execute(RequestDynamicSql), the transaction id is built
	/// before the session check.
	/// </summary>
	public async Task<IDynamicSqlStatementResult> ExecuteStatement(RequestDynamicSql request)
	{
		TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
		SqlType sqlType = sqlStatementAnalyzer.GetSqlStatementType(request.Content.DynamicSql);
		DynamicDeclareType declareType = EmptyRecord.GetDeclareType(sqlType);
		ResultBase result = null;
		SessionCheck check = await CheckSessionAsync(request.SecureSession, StringResolver.Resolve(-1034290293), request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			object[] parameters = DelegateCache.ToValues(ArgumentArrayConverter.ToDescriptors(request.Content.SqlParameters));
			LabeledNote query = new LabeledNote(request.AppName, request.NamespaceName, request.Content.ModuleOrModelName)
			{
				TransactionId = transactionId
			};
			query.SetDynamicSql(request.Content.DynamicSql);
			query.SetDeclareType(declareType);
			query.SetParameters(parameters);
			result = await transactionCoordinator.ExecuteAsync(query, CancellationToken.None);
		}

		return CreateDynamicSqlResult(request, declareType, result, check.Session);
	}

	/// <summary>
	/// The session is checked inside RetrieveDataWindowsAsync with checkSession set to true. An
	/// invalid session yields an empty result list plus the failed session details. Results are
	/// always requested as JSON.
	/// </summary>
	public async Task<IDataWindowCompositeList> Execute(RequestDataWindowRetrieves request)
	{
		TransactionId transactionId = new TransactionId(request.Transaction.TransactionId);
		RequestDataWindowRetrieveOperation content = request.Content;
		// The tuple returns the session result even when the retrieval loop did not run, so the
		// composite response can report it.
		var (results, session) = await RetrieveDataWindowsAsync(request, transactionId, content.Retrieves, DataFormat.Json, true);
		return CompositeResultBuilder.Build(results, request, session);
	}

	/// <summary>
	/// Packs data object, dynamic flag, SQL, syntax and row data into one DataPayloadRecord; unlike
	/// the update path, no data format is set.
	/// </summary>
	public async Task<IDataWindowReselectRowResult> Execute(RequestDataWindowReselectRow request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315964);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			DataPayloadRecord record = new DataPayloadRecord(request.AppName, request.NamespaceName, request.Content.DataObject)
			{
				TransactionId = new TransactionId(request.Transaction.TransactionId)
			};
			record.SetDynamic(request.Content.IsDynamic);
			record.SetSql(request.Content.Sql);
			record.SetDwSyntax(request.Content.DWSyntax);
			record.SetData(request.Content.Data);
			result = await transactionCoordinator.ExecuteAsync(record, CancellationToken.None);
		}

		return new DataWindowReselectResult(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Delegates building to UpdateDataWindowAsync, always with JSON format, passing the content
	/// fields in that method's parameter order.
	/// </summary>
	public async Task<IDataWindowUpdateResult> Execute(RequestDataWindowUpdate request)
	{
		ResultBase result = null;
		string operation = StringResolver.Resolve(-1034315911);
		SessionCheck check = await CheckSessionAsync(request.SecureSession, operation, request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			result = await UpdateDataWindowAsync(request, new TransactionId(request.Transaction.TransactionId), request.Content.DataObject, request.Content.Data, request.Content.IsDynamic, request.Content.Sql, request.Content.UpdateProperties, DataFormat.Json, request.Content.DWSyntax);
		}

		return new DataWindowResult2(request, result) { Session = check.Session };
	}

	/// <summary>
	/// Runs the sub-requests one after another through the matching handler above, and each
	/// sub-request performs its own session check. Both Type and the runtime class must match. An
	/// entry matching no branch throws NotSupportedException, which ends the whole merge with no
	/// result. Results are collected in input order.
	/// </summary>
	public async Task<IMergeRequestResult> Execute(RequestMerge request)
	{
		List<MergeRequestResultEntity> entityResults = new List<MergeRequestResultEntity>();
		IList<RequestMainDataBase> entities = MergeRequestSplitter.Split(request);

		foreach (RequestMainDataBase entity in entities)
		{
			IBaseResult res;
			if (entity.Type == DataPortocolType.DataWindowRetrieve && entity is RequestDataWindowRetrieves entityRetrieves)
			{
				res = await Execute(entityRetrieves);
			}
			else if (entity.Type == DataPortocolType.DataWindowReselectRow && entity is RequestDataWindowReselectRow entityReselectRow)
			{
				res = await Execute(entityReselectRow);
			}
			else if (entity.Type == DataPortocolType.DataWindowUpdate && entity is RequestDataWindowUpdate entityUpdate)
			{
				res = await Execute(entityUpdate);
			}
			else if (entity.Type == DataPortocolType.ESQLInsert && entity is RequestESqlInsert entityESqlInsert)
			{
				res = await Execute(entityESqlInsert);
			}
			else if (entity.Type == DataPortocolType.ESQLUpdate && entity is RequestESqlUpdate entityESqlUpdate)
			{
				res = await Execute(entityESqlUpdate);
			}
			else if (entity.Type == DataPortocolType.SyntaxFromSQL && entity is RequestSyntaxFromSql entitySyntaxFromSql)
			{
				res = await Execute(entitySyntaxFromSql);
			}
			else if (entity.Type == DataPortocolType.ESQLDelete && entity is RequestESqlDelete entityESqlDelete)
			{
				res = await Execute(entityESqlDelete);
			}
			else if (entity.Type == DataPortocolType.ESQLSelect && entity is RequestESqlSelect entityESqlQueryDatastore)
			{
				// ESQLSelect and ESQLSelectOne share the RequestESqlSelect class, so Type alone
				// decides between Execute and ExecuteStatement.
				res = await Execute(entityESqlQueryDatastore);
			}
			else if (entity.Type == DataPortocolType.ESQLSelectOne && entity is RequestESqlSelect entityESqlQuerySql)
			{
				res = await ExecuteStatement(entityESqlQuerySql);
			}
			else if (entity.Type == DataPortocolType.ESQLSelectBlob && entity is RequestESqlSelectBlob entityESqlSelectBlob)
			{
				res = await Execute(entityESqlSelectBlob);
			}
			else if ((entity.Type == DataPortocolType.ESQLSelectStoredprocedure || entity.Type == DataPortocolType.ESQLExcuteStoredprocedure) && entity is RequestESqlProcedure entityESqlProcedure)
			{
				res = await Execute(entityESqlProcedure);
			}
			else if (entity.Type == DataPortocolType.ESQLUpdateBlob && entity is RequestESqlUpdateBlob entityESqlUpdateBlob)
			{
				res = await Execute(entityESqlUpdateBlob);
			}
			else if (entity.Type == DataPortocolType.ESQLOpenCursor && entity is RequestESqlCursor entityESqlCursor)
			{
				res = await Execute(entityESqlCursor);
			}
			else if (entity.Type == DataPortocolType.DynamicDescribe && entity is RequestDynamicSql entityDynamicDescribe)
			{
				// DynamicDescribe is the only dynamic entry sent to ExecuteStatement; the other
				// four dynamic types go to Execute(RequestDynamicSql).
				res = await ExecuteStatement(entityDynamicDescribe);
			}
			else if (entity.Type == DataPortocolType.DynamicOpenCursor && entity is RequestDynamicSql entityDynamicOpenCursor)
			{
				res = await Execute(entityDynamicOpenCursor);
			}
			else if (entity.Type == DataPortocolType.DynamicExcuteProcude && entity is RequestDynamicSql entityDynamicExecuteProcedure)
			{
				res = await Execute(entityDynamicExecuteProcedure);
			}
			else if (entity.Type == DataPortocolType.DynamicExecuteImmediate && entity is RequestDynamicSql entityDynamicExecuteImmediate)
			{
				res = await Execute(entityDynamicExecuteImmediate);
			}
			else if (entity.Type == DataPortocolType.DynamicExecutewithParameter && entity is RequestDynamicSql entityDynamicExecuteWithParameter)
			{
				res = await Execute(entityDynamicExecuteWithParameter);
			}
			else if (entity.Type == DataPortocolType.RPCFunction && entity is RequestRpcProcedure entityRpcProcedure)
			{
				res = await Execute(entityRpcProcedure);
			}
			else
			{
				// Reached for an unknown Type, or for a Type whose object is not the expected
				// request class.
				throw new NotSupportedException();
			}

			// The result is recorded before the stop check, so when the loop breaks, the last item
			// in the list is the failed one.
			entityResults.Add(new MergeRequestResultEntity(entity.Type, res));

			// ContinueOnError must be exactly 1 to keep going. Any other value, such as 0 or 2,
			// stops after the first entry whose IsSuccess is false, and the remaining entries get
			// no result at all.
			if (request.ContinueOnError != 1 && !res.IsSuccess)
			{
				break;
			}
		}

		return new MergeRequestResult(entityResults, request);
	}

	/// <summary>
	/// Wraps the session service's answer in a SessionCheck that has a fresh
	/// SessionValidationResult. The error code and message are filled in only on failure, while the
	/// session id is copied in both cases.
	/// </summary>
	private async Task<SessionCheck> CheckSessionAsync(string secureSession, string operation, string version, CancellationToken cancellationToken)
	{
		SessionCheck check = new SessionCheck();
		SessionResult2 sessionResult = await sessionService.ResolveSessionAsync(secureSession, operation, version, cancellationToken);
		check.Session = new SessionValidationResult();
		if (!sessionResult.IsSuccess)
		{
			check.Session.ErrCode = sessionResult.ErrorCode;
			// With no exception attached, the message becomes an empty string rather than null.
			check.Session.ErrMsg = sessionResult.FailedException?.Message ?? string.Empty;
		}

		check.Session.SessionId = sessionResult.GetSessionId();
		check.IsValid = sessionResult.IsSuccess;
		return check;
	}

	/// <summary>
	/// Used by Execute(RequestDataWindowUpdate). SetReturnData(true) is fixed, so callers cannot
	/// ask for an update without data coming back.
	/// </summary>
	private async Task<ResultBase> UpdateDataWindowAsync(RequestMainDataBase request, TransactionId transactionId, string dataObject, RequestDataWindowUpdateData data, bool isDynamic, string sql, RequestDataWindowUpdateProperties updateProperties, DataFormat dataFormat, string dwSyntax)
	{
		WindowUpdateRequest update = new WindowUpdateRequest(request.AppName, request.NamespaceName, dataObject)
		{
			TransactionId = transactionId
		};
		update.SetDataFormat(dataFormat);
		update.SetDynamic(isDynamic);
		update.SetSql(sql);
		update.SetData(data);
		update.SetUpdateProperties(updateProperties);
		update.SetDwSyntax(dwSyntax);
		update.SetReturnData(true);
		return await transactionCoordinator.ExecuteAsync(update, CancellationToken.None);
	}

	/// <summary>
	/// Runs the retrieves strictly in order, because child and report entries look up earlier
	/// results through their Parent id in cachedResults; a parent listed after its child is not
	/// found. With checkSession false, retrieval would proceed even for an invalid session, but
	/// that session's result is still returned.
	/// </summary>
	private async Task<(IList<IDataWindowCompositeResult> Results, ISessionValidationResult Session)> RetrieveDataWindowsAsync(RequestMainDataBase request, TransactionId transactionId, IList<RequestDataWindowParameters> retrieves, DataFormat dataFormat, bool checkSession)
	{
		// Scoped to this call, so reuse between parents and children never crosses two requests.
		Dictionary<string, DynamicQueryState> cachedResults = new Dictionary<string, DynamicQueryState>();
		IList<IDataWindowCompositeResult> results = new List<IDataWindowCompositeResult>();

		// The session is resolved even when checkSession is false, so that its validation result
		// can always be returned.
		SessionCheck check = await CheckSessionAsync(request.SecureSession, StringResolver.Resolve(-1034315921), request.Version, CancellationToken.None);
		ISessionValidationResult session = check.Session;
		if (checkSession && !check.IsValid)
		{
			return (results, session);
		}

		// Index is 1-based: it is incremented before use, so the first retrieve is reported with
		// index 1.
		int index = 0;
		foreach (RequestDataWindowParameters retrieve in retrieves)
		{
			index++;
			IDataWindowCompositeResult result;

			// IsReport takes precedence over Parent: a report that has a parent goes to
			// RetrieveReportAsync, which handles the parent link itself.
			if (retrieve.IsReport)
			{
				result = await RetrieveReportAsync(request, retrieve, transactionId, cachedResults, dataFormat, index);
			}
			else if (!string.IsNullOrWhiteSpace(retrieve.Parent))
			{
				result = await RetrieveChildAsync(request, retrieve, transactionId, cachedResults, dataFormat, index);
			}
			else
			{
				result = await RetrieveParentAsync(request, retrieve, transactionId, cachedResults, dataFormat, index);
			}

			results.Add(result);
		}

		return (results, session);
	}

	/// <summary>
	/// Top-level retrieve. The parameter descriptors become both plain argument values and SQL
	/// parameters, and both are sent. Only a successful state is cached, so dependents of a failed
	/// parent fall back to their own retrieval.
	/// </summary>
	private async Task<IDataWindowCompositeResult> RetrieveParentAsync(RequestMainDataBase request, RequestDataWindowParameters retrieve, TransactionId transactionId, IDictionary<string, DynamicQueryState> cachedResults, DataFormat dataFormat, int index)
	{
		IList<ValueDescriptor> descriptors = ArgumentArrayConverter.ToDescriptors(retrieve.Parameters);
		object[] arguments = DelegateCache.ToValues(descriptors);
		ISqlParameter[] sqlParameters = ArgumentArrayConverter.ToSqlParameters(descriptors);

		// retrieve.IsReport is always false on this path, because RetrieveDataWindowsAsync sends
		// reports to RetrieveReportAsync.
		DynamicQueryState state = await RetrieveAsync(request.AppName, request.NamespaceName, transactionId, retrieve.DataObject, retrieve.RetrieveId, retrieve.IsDynamic, retrieve.Sql, retrieve.IsReport, sqlParameters, DwDataFormat.Plain, dataFormat, retrieve.DWSyntax, arguments);
		if (state.IsSuccess)
		{
			// A duplicate RetrieveId makes Dictionary.Add throw, and this method has no catch, so
			// the exception leaves RetrieveDataWindowsAsync.
			cachedResults.Add(retrieve.RetrieveId, state);
		}

		return new DataWindowResult(state, index, retrieve.RetrieveId, retrieve.IsReport);
	}

	/// <summary>
	/// Tries to reuse the parent's already loaded drop-down child data store instead of querying
	/// again. This needs a cached, successful parent, a non-dynamic retrieve, and a ParentColumn
	/// whose edit style is Dddw and that has a child store; otherwise it falls back to
	/// RetrieveAsync. Any exception, including a duplicate RetrieveId on Add, becomes a failed
	/// state instead of propagating.
	/// </summary>
	private async Task<IDataWindowCompositeResult> RetrieveChildAsync(RequestMainDataBase request, RequestDataWindowParameters retrieve, TransactionId transactionId, IDictionary<string, DynamicQueryState> cachedResults, DataFormat dataFormat, int index)
	{
		bool cached = false;
		IList<ValueDescriptor> descriptors = ArgumentArrayConverter.ToDescriptors(retrieve.Parameters);
		object[] arguments = DelegateCache.ToValues(descriptors);
		ISqlParameter[] sqlParameters = ArgumentArrayConverter.ToSqlParameters(descriptors);
		DynamicQueryState state = new DynamicQueryState
		{
			IsSuccess = true
		};

		try
		{
			// A dynamic retrieve always skips reuse and goes to the fallback, even when its parent
			// is cached.
			if (cachedResults.TryGetValue(retrieve.Parent, out DynamicQueryState parentMetaData) && parentMetaData.IsSuccess && !retrieve.IsDynamic)
			{
				// Matches by exact, case-sensitive column name; with no match item stays null and
				// the fallback runs.
				IColumnMeta item = parentMetaData.GetDataStore().DwMeta.Columns.FirstOrDefault(column => column.Name == retrieve.ParentColumn);
				if (item != null && item.Edit.Style == DwEditStyle.Dddw)
				{
					// The child store is looked up by the same ParentColumn name.
					IDataStoreBase child = parentMetaData.GetDataStore().GetChild(retrieve.ParentColumn);
					if (child != null)
					{
						// When AutoRetrieve is set, the child is exported as it stands; otherwise
						// it is first retrieved with this entry's own arguments.
						if (!item.Dddw.AutoRetrieve)
						{
							child.Retrieve(arguments);
						}

						DynamicQueryState childState = new DynamicQueryState();
						childState.SetDataStore(child);
						childState.SetRowCount(child.RowCount);
						childState.SetDataFormat(dataFormat);
						childState.IsSuccess = true;
						state = childState;
						// Exported with the requested data format and the plain dw format, the
						// same pair the fallback path passes to RetrieveAsync.
						state.SetData(DataStoreHelpers.Export(child, dataFormat, DwDataFormat.Plain));

						if (state.IsSuccess)
						{
							cached = true;
							cachedResults.Add(retrieve.RetrieveId, state);
						}
					}
				}
			}

			// Reached when any reuse condition failed, including a missing parent entry, a failed
			// parent or a column that is not Dddw.
			if (!cached)
			{
				state = await RetrieveAsync(request.AppName, request.NamespaceName, transactionId, retrieve.DataObject, retrieve.RetrieveId, retrieve.IsDynamic, retrieve.Sql, retrieve.IsReport, sqlParameters, DwDataFormat.Plain, dataFormat, retrieve.DWSyntax, arguments);
				if (state.IsSuccess)
				{
					cachedResults.Add(retrieve.RetrieveId, state);
				}
			}
		}
		catch (Exception exception)
		{
			state.IsSuccess = false;
			state.FailedException = exception;
		}

		return new DataWindowResult(state, index, retrieve.RetrieveId, retrieve.IsReport);
	}

	/// <summary>
	/// Produces one merged export for a report. Given a cached, successful parent and a non-dynamic
	/// retrieve, it first collects nested stores from each parent row. If none are found, it
	/// retrieves the report once per parent row, filling column-reference arguments from that row,
	/// and merges all exports. Failures and exceptions end as a failed state rather than
	/// propagating.
	/// </summary>
	private async Task<IDataWindowCompositeResult> RetrieveReportAsync(RequestMainDataBase request, RequestDataWindowParameters retrieve, TransactionId transactionId, IDictionary<string, DynamicQueryState> cachedResults, DataFormat dataFormat, int index)
	{
		IList<ValueDescriptor> descriptors = ArgumentArrayConverter.ToDescriptors(retrieve.Parameters);
		ISqlParameter[] sqlParameters = ArgumentArrayConverter.ToSqlParameters(descriptors);
		string schema = string.Empty;
		bool exported = false;
		int retrieveCount = 1;
		int rowCount = 0;
		bool hasParent = false;
		DynamicQueryState state = new DynamicQueryState
		{
			IsSuccess = true
		};

		try
		{
			DynamicQueryState parentMetaData = null;
			// hasParent ends up true only when Parent names a cached entry whose state succeeded.
			if (!string.IsNullOrWhiteSpace(retrieve.Parent))
			{
				hasParent = cachedResults.TryGetValue(retrieve.Parent, out parentMetaData);
				if (hasParent)
				{
					hasParent = parentMetaData.IsSuccess;
				}
			}

			IDataStoreBase dataStore;
			// A non-dynamic report gets its store from the factory by namespace and object name; a
			// dynamic one builds it from a data object over the retrieve's SQL.
			if (!retrieve.IsDynamic)
			{
				dataStore = dataStoreFactory.Create(request.NamespaceName, retrieve.DataObject);
			}
			else
			{
				dataStore = DallaVo.Data.DataStore.Create((IDwMeta)new PowerScript.Bridge.DataObject(retrieve.Sql));
			}

			// A null store throws here, and the catch below turns that into a failed state
			// carrying the resolved message.
			if (dataStore == null)
			{
				throw new Exception(StringResolver.Resolve(-1034315811));
			}

			List<string> exports = new List<string>();
			if (hasParent && !retrieve.IsDynamic)
			{
				// Each parent row is checked for a nested store in ParentColumn; rows without one
				// are skipped. The schema is taken from the columns of the first nested store
				// found.
				for (int row = 0; row < parentMetaData.GetDataStore().RowCount; row++)
				{
					IDataStoreBase nested = GetNestedDataStore(parentMetaData.GetDataStore(), row, retrieve.ParentColumn);
					if (nested != null)
					{
						exports.Add(DataStoreHelpers.Export(nested, dataFormat, DwDataFormat.Plain));
						exported = true;
						if (string.IsNullOrEmpty(schema))
						{
							DataFormatHandler handler = DataFormatHandlers.Get(dataFormat);
							IList<ColumnDescriptor> columns = DataStoreHelpers.GetColumns(nested);
							schema = handler.CreateSchema((IEnumerable<IPropertyInfo>)columns);
						}
					}
				}

				// If at least one nested store was exported, the per-row retrieval below is
				// skipped entirely.
				if (exported)
				{
					state.SetData(MergeData(exports));
					state.SetSchema(schema);
				}
			}

			// Builds one value list per descriptor. A column reference with a usable parent yields
			// one value per parent row: from models when dynamic, from primary-buffer rows
			// otherwise. A constant, or a reference without a parent, yields a single value.
			// retrieveCount becomes the longest list length, starting from 1.
			if (!exported)
			{
				List<List<object>> argumentRows = new List<List<object>>();
				foreach (ValueDescriptor descriptor in descriptors)
				{
					// The single & evaluates IsColumnReference even when hasParent is false; the
					// outcome is the same as with &&.
					if (descriptor.IsColumnReference() & hasParent)
					{
						List<object> values = new List<object>();
						if (retrieve.IsDynamic)
						{
							// For a dynamic retrieve the row source is the parent's model list,
							// not its data store.
							retrieveCount = Math.Max(retrieveCount, parentMetaData.GetModels().Count);
							foreach (DynamicModel model in parentMetaData.GetModels())
							{
								values.Add(model.GetValue(descriptor.GetColumnName()));
							}
						}
						else
						{
							retrieveCount = Math.Max(retrieveCount, parentMetaData.GetDataStore().RowCount);
							for (int row = 0; row < retrieveCount; row++)
							{
								values.Add(parentMetaData.GetDataStore().GetItem<object>(row, descriptor.GetColumnName(), DwBuffer.Primary, false));
							}
						}

						argumentRows.Add(values);
					}
					else
					{
						argumentRows.Add(new List<object> { descriptor.GetValue() });
					}
				}

				// Example: a parent with 3 rows and the descriptors [reference to id, constant 5]
				// give argumentRows [[id0,id1,id2],[5]] and a retrieveCount of 3. The report is
				// then retrieved with (id0,5), (id1,5) and (id2,5).
				for (int retrieveIndex = 0; retrieveIndex < retrieveCount; retrieveIndex++)
				{
					List<object> arguments = new List<object>();
					foreach (List<object> values in argumentRows)
					{
						// For a list of length 3 this picks values[0], then values[1], and at
						// index 2 falls to the last element, values[2]. A one-element list always
						// gives its only value, so constants repeat on every retrieve.
						if (values.Count > retrieveIndex + 1)
						{
							arguments.Add(values[retrieveIndex]);
						}
						else
						{
							arguments.Add(values[values.Count - 1]);
						}
					}

					// Each retrieve is a separate coordinator call under the same transaction id.
					DynamicQueryState result = await RetrieveAsync(request.AppName, request.NamespaceName, transactionId, retrieve.DataObject, retrieve.RetrieveId, retrieve.IsDynamic, retrieve.Sql, retrieve.IsReport, sqlParameters, DwDataFormat.Plain, dataFormat, retrieve.DWSyntax, arguments.ToArray());
					if (result.IsSuccess)
					{
						exports.Add(result.GetData());
						// Row counts add up across retrieves, using the data store's row count if
						// present, else the model count, else 0.
						rowCount += result.GetDataStore()?.RowCount ?? result.GetModels()?.Count ?? 0;
						if (string.IsNullOrEmpty(schema))
						{
							schema = result.GetSchema();
						}
					}
					else
					{
						// The first failed retrieve stops the loop, and its exception becomes the
						// report's failure. Exports gathered so far are not placed on the state.
						state.IsSuccess = false;
						state.FailedException = result.FailedException;
						break;
					}
				}

				// Only a fully successful run is merged and cached under RetrieveId. A duplicate
				// id throws on Add and is caught below as a failure.
				if (state.IsSuccess)
				{
					state.SetData(MergeData(exports));
					state.SetSchema(schema);
					state.SetDataFormat(dataFormat);
					state.SetRowCount(rowCount);
					cachedResults.Add(retrieve.RetrieveId, state);
				}
			}
		}
		catch (Exception exception)
		{
			state.IsSuccess = false;
			state.FailedException = exception;
		}

		return new DataWindowResult(state, index, retrieve.RetrieveId, retrieve.IsReport);
	}

	/// <summary>
	/// Packs every retrieve setting into a single DataRequest and converts the coordinator's answer
	/// into a DynamicQueryState.
	/// </summary>
	private async Task<DynamicQueryState> RetrieveAsync(string appName, string namespaceName, TransactionId transactionId, string dataObject, string retrieveId, bool isDynamic, string sql, bool isReport, ISqlParameter[] sqlParameters, DwDataFormat dwDataFormat, DataFormat dataFormat, string dwSyntax, object[] arguments)
	{
		DataRequest dataRequest = new DataRequest(appName, namespaceName, dataObject)
		{
			TransactionId = transactionId
		};
		dataRequest.SetArguments(arguments);
		dataRequest.SetDwDataFormat(dwDataFormat);
		dataRequest.SetDynamic(isDynamic);
		dataRequest.SetSql(sql);
		dataRequest.SetSqlParameters(sqlParameters);
		dataRequest.SetDataFormat(dataFormat);
		dataRequest.SetReport(isReport);
		dataRequest.SetRetrieveId(retrieveId);
		dataRequest.SetDwSyntax(dwSyntax);

		ResultBase result = await transactionCoordinator.ExecuteAsync(dataRequest, CancellationToken.None);
		// A SqlErrorResult is copied field by field into a DynamicQueryState, so callers can test
		// IsSuccess and read the SQL error details the same way in every case.
		if (result is SqlErrorResult sqlError)
		{
			return new DynamicQueryState
			{
				IsSuccess = sqlError.IsSuccess,
				ErrorCode = sqlError.ErrorCode,
				FailedException = sqlError.FailedException,
				SqlErrText = sqlError.SqlErrText,
				SqlDbCode = sqlError.SqlDbCode,
				ErrorSql = sqlError.GetErrorSql(),
				ErrorArguments = sqlError.GetErrorArguments()
			};
		}

		// Any other result is cast directly; a result that is neither type throws
		// InvalidCastException.
		return (DynamicQueryState)result;
	}

	/// <summary>
	/// Pairs the validity flag with the session details sent back to the client. The initializer
	/// gives a non-null Session to any instance that CheckSessionAsync has not filled.
	/// </summary>
	private sealed class SessionCheck
	{
		public bool IsValid { get; set; }

		public SessionValidationResult Session { get; set; } = new SessionValidationResult();
	}
}
