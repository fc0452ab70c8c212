using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;
using RalmeLia.Data;

internal sealed partial class DynamicQueryExecutor
{
	private static void SetResultData(DynamicSqlResponse response, IDynamicDataSource result)
	{
		response.SetPrimaryResult(result);
		// The code reflects the row count: 0 with rows, 100 without.
		response.SetResultCode(result.GetSqlCode());
	}

	/// <summary>
	/// Runs a statement that returns no rows and keeps the count of rows it affected.
	/// </summary>
	private void CreateNonSelectResult(HandlerContext<DynamicQueryBase, DynamicSqlResponse> context)
	{
		var dynamicSql = ResolveProcedureName(context.GetTarget().GetModuleOrModelName(), context.GetTarget().GetSqlId(), context.GetTarget().GetDynamicSql(), context.GetDataContext());
		context.ExecuteSqlWithTag(context.GetTarget().GetSqlId(), dynamicSql, context.GetTarget().GetSqlParameters());
		// The statement runs synchronously, after it has been tagged with the resolved text.
		var affected = context.GetDataContext().SqlExecutor.PbExecute(dynamicSql, context.GetTarget().GetSqlParameters());
		// The result code is always 0 here, whatever the affected count.
		context.Result.SetResultCode(0);
		// A negative affected count is reported as zero.
		context.Result.SetResultCount(affected < 0 ? 0 : affected);
	}

	/// <summary>
	/// Runs a procedure and keeps each result set it returned, with its output parameters.
	/// </summary>
	private async Task CreateProcedureResultAsync(HandlerContext<DynamicQueryBase, DynamicSqlResponse> context, CancellationToken cancellationToken)
	{
		var (procedure, parameters) = ResolveAndParse(context.GetTarget().GetModuleOrModelName(), context.GetTarget().GetSqlId(), context.GetTarget().GetDynamicSql(), context.GetDataContext(), context.GetTarget().GetSqlParameters(), false);
		context.ExecuteSqlWithTag(context.GetTarget().GetSqlId(), procedure, parameters);
		var result = await context.GetDataContext().SqlExecutor.PbSelectProcedureAsync<DynamicModel>(procedure, false, parameters, cancellationToken);
		// One copy of the output parameters is shared by every reader created below.
		var outputs = result.OutputParameters.ToArray();
		var properties = result.Properties;
		for (var i = 0; i < result.Value.Count; i++)
		{
			// properties[i] relies on Properties holding one entry per result set, in the same
			// order.
			var reader = new DynamicModelReader((IReadOnlyList<DynamicModel>)result.Value[i].ToList(), outputs, new List<IReadOnlyList<IPropertyMeta>> { properties[i] }, 0, context.GetTarget().GetDataFormat());
			context.Result.GetResults().Add(reader);
		}
		if (context.Result.GetResults().Count > 0)
		{
			// Only the first result set sets the primary result and code; with no sets both stay
			// as they were.
			SetResultData(context.Result, context.Result.GetResults()[0]);
		}
		// The count is the total number of rows across all result sets, zero when there are none.
		context.Result.SetResultCount(context.Result.GetResults().Sum(source => source.GetSqlNRows()));
	}
}
