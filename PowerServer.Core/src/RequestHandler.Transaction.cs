using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PowerServer.Core;

internal sealed partial class RequestHandler
{
	/// <summary>
	/// Sets the properties the client changed on its transaction; a property the request leaves
	/// out keeps its value.
	/// </summary>
	public async Task<ITransactionResult> Execute(RequestSetTransaction request)
	{
		TransactionResult result = null;
		SessionCheck check = await CheckSessionAsync(request.SecureSession, StringResolver.Resolve(-1034315880), request.Version, CancellationToken.None);
		if (check.IsValid)
		{
			var parameters = new Dictionary<string, object>();
			if (request.Content?.AutoCommit is bool autoCommit)
			{
				parameters[nameof(RequestSetTransactionContent.AutoCommit)] = autoCommit;
			}
			if (request.Content?.Lock is string isolation)
			{
				parameters[nameof(RequestSetTransactionContent.Lock)] = isolation;
			}
			if (request.Content?.DbParm is string dbParm)
			{
				parameters[nameof(RequestSetTransactionContent.DbParm)] = dbParm;
			}
			result = await transactionCoordinator.GetStatusAsync(new TransactionId(request.Transaction.TransactionId), parameters, CancellationToken.None);
		}

		return new TransactionResult2(request, result) { Session = check.Session };
	}

	public Task<IDataQueueResult> Execute(string dataQueue)
	{
		return Task.FromResult<IDataQueueResult>(new ApiResult());
	}

	public Task<ICommandResult> ExecuteCommand(string statement)
	{
		return Task.FromResult<ICommandResult>(new CommandResult(new RequestMainDataBase(), NoSessionResult()));
	}

	private static ExtendedResult NoSessionResult()
	{
		return new ExtendedResult { IsSuccess = false, FailedException = new InvalidOperationException(Localization.InvalidTransactionId()) };
	}

	/// <summary>
	/// A statement that comes without a request names no session or transaction to run on, so it
	/// is answered with a failure, as are a data queue and a bare command.
	/// </summary>
	public Task<IUpdateBlobResult> Execute(string statement, IList<KeyValuePair<Encoding, object>> parameters)
	{
		return Task.FromResult<IUpdateBlobResult>(new UpdateBlobResult(new RequestMainDataBase(), NoSessionResult()));
	}
}
