/*
 * Runs a DynamicCommand as either a cursor query or a stored procedure and packs the rows into a
 * StatementResponse. The SQL is first resolved and tagged. The command type then picks
 * PbSelectAsync for a single result set, or PbSelectProcedureAsync for one or more result sets
 * plus output parameters. Each result set gets paging state from the target's start row and max
 * rows, and the final status codes are reported once the switch completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;
using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// Represents handler for cursor and procedure statements.
/// </summary>
[RegisterFor(typeof(DynamicCommand))]
internal sealed class CursorExecutor : DynamicDataHandler<DynamicCommand, StatementResponse>
{
	public CursorExecutor(IServiceProvider serviceProvider) : base(serviceProvider)
	{
	}

	protected override async Task ExecuteQueryInternal(HandlerContext<DynamicCommand, StatementResponse> context, CancellationToken cancellationToken)
	{
		context.Result = new StatementResponse { IsSuccess = true };

		// Resolution and tagging happen before the switch, so the same resolved text is logged and
		// executed for both command types, and it is tagged even when the type turns out to be
		// unsupported.
		var dynamicSql = ResolveProcedureName(context.GetTarget().GetModuleOrModelName(), context.GetTarget().GetSqlId(), context.GetTarget().GetDynamicSql(), context.GetDataContext());
		context.ExecuteSqlWithTag(context.GetTarget().GetSqlId(), dynamicSql, context.GetTarget().GetSqlParameters());

		switch (context.GetTarget().GetCommandType())
		{
			case DynamicDeclareType.Cursor:
			{
				IList<DynamicModel> models = await context.GetDataContext().SqlExecutor
					.PbSelectAsync<DynamicModel>(dynamicSql,
					context.GetTarget().GetSqlParameters(), cancellationToken);

				var dataSource = context.Result.AddResultSet(DynamicDeclareType.Cursor, models, new List<IReadOnlyList<IPropertyMeta>>(), null, 0, context.GetTarget().GetDataFormat());
				AttachPageState(context.GetTarget(), dataSource, models, context.GetTarget().GetStartRow(), context.GetTarget().GetMaxRows());
				break;
			}

			case DynamicDeclareType.Procedure:
			{
				var procedureResult = await context.GetDataContext().SqlExecutor
					.PbSelectProcedureAsync<DynamicModel>(dynamicSql, false,
					context.GetTarget().GetSqlParameters(), cancellationToken);

				IList<IList<DynamicModel>> resultSets = procedureResult.Value;
				// Output parameters are materialized once, and the same array is passed with every
				// result set of the procedure.
				ParamValue[] outputParameters = procedureResult.OutputParameters.ToArray();

				foreach (var models in resultSets)
				{
					var dataSource = context.Result.AddResultSet(DynamicDeclareType.Procedure, models, procedureResult.Properties, outputParameters, 0, context.GetTarget().GetDataFormat());
					AttachPageState(context.GetTarget(), dataSource, models, context.GetTarget().GetStartRow(), context.GetTarget().GetMaxRows());
					models.Clear();
				}

				break;
			}

			default:
				// Any other command type throws here, so ReportDetailedError below is skipped.
				throw new InvalidOperationException(string.Format(Messages.UnsupportedCommandType(), context.GetTarget().GetCommandType()));
		}

		context.ReportDetailedError(context.Result.GetStatus().GetResultCode(), context.Result.GetStatus().GetSqlNRows(), context.Result.GetStatus().GetSqlDbCode());
	}
}
