/*
 * Executes a DynamicQueryBase request by its declared type and fills a DynamicSqlResponse. Select
 * and cursor requests share one path that runs the resolved SQL, wraps the rows in a
 * DynamicModelResult and records row counts. Non-select and procedure requests go to their own
 * builders, and any other type throws NotSupportedException. Before dispatch the response is
 * marked successful and given the target's data format, and its codes are reported afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;
using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// Represents generic handler for select, non select and procedure operations.
/// </summary>
[RegisterFor(typeof(DynamicQueryBase))]
internal sealed partial class DynamicQueryExecutor : DynamicDataHandler<DynamicQueryBase, DynamicSqlResponse>
{
	public DynamicQueryExecutor(IServiceProvider serviceProvider) : base(serviceProvider)
	{
	}

	protected override async Task ExecuteQueryInternal(HandlerContext<DynamicQueryBase, DynamicSqlResponse> context, CancellationToken cancellationToken)
	{
		context.Result = new DynamicSqlResponse { IsSuccess = true };
		context.Result.SetDataFormat(context.GetTarget().GetDataFormat());

		switch (context.GetTarget().GetDynamicTypeOfQuery())
		{
			case DynamicDeclareType.SelectCommand:
			case DynamicDeclareType.Cursor:
				await CreateSelectResultAsync(context, cancellationToken);
				break;

			case DynamicDeclareType.NonSelectCommand:
				CreateNonSelectResult(context);
				break;

			case DynamicDeclareType.Procedure:
				await CreateProcedureResultAsync(context, cancellationToken);
				break;

			default:
				throw new NotSupportedException(context.GetTarget().GetDynamicTypeOfQuery().ToString());
		}

		context.ReportDetailedError(context.Result.GetResultCode(), context.Result.GetDataFormat(), context.Result.SqlDbCode);
	}

	private async Task CreateSelectResultAsync(HandlerContext<DynamicQueryBase, DynamicSqlResponse> context, CancellationToken cancellationToken)
	{
		var dynamicSql = ResolveProcedureName(context.GetTarget().GetModuleOrModelName(), context.GetTarget().GetSqlId(), context.GetTarget().GetDynamicSql(), context.GetDataContext());
		context.ExecuteSqlWithTag(context.GetTarget().GetSqlId(), dynamicSql, context.GetTarget().GetSqlParameters());

		IList<DynamicModel> openDynamicResults = await context.GetDataContext().SqlExecutor
			.PbSelectAsync<DynamicModel>(dynamicSql,
			context.GetTarget().GetSqlParameters(), cancellationToken);

		var result = new DynamicModelResult((IReadOnlyList<DynamicModel>)openDynamicResults, 0, context.GetTarget().GetDataFormat());
		// Unlike the cursor handler, paging state here always uses start row 0 and max rows 0.
		AttachPageState(context.GetTarget(), result, openDynamicResults, 0, 0);
		SetResultData(context.Result, result);

		// HasResult and ResultCount are set only for a non-empty result: three rows give true and
		// 3, while zero rows leave both as they were.
		if (result.GetRowCount() > 0)
		{
			context.Result.SetHasResult(true);
			context.Result.SetResultCount(result.GetRowCount());
		}
	}
}
