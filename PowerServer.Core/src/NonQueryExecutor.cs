/*
 * Runs a dynamic SQL request as a non-query. It resolves the statement from the request and data
 * context, starts the statistics entry tagged by SQL id, executes without arguments, then stores a
 * successful result and reports its row count.
 */
using DallaVo.Data;
using System;
using System.Threading;
using System.Threading.Tasks;

[RegisterFor(typeof(DynamicSqlRequest))]
internal sealed class NonQueryExecutor : ProcedureHandler<DynamicSqlRequest, ServiceStateHolder>
{
    public NonQueryExecutor(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }
    protected override async Task ExecuteQueryInternal(HandlerContext<DynamicSqlRequest, ServiceStateHolder> context, CancellationToken cancellationToken)
    {
        var dynamicSqlStatement = this.ResolveProcedureName(context.GetTarget().GetModelName(), context.GetTarget().GetSqlId(), context.GetTarget().GetSqlText(), context.GetDataContext());

        context.ExecuteSqlWithTag(context.GetTarget().GetSqlId(), dynamicSqlStatement, Array.Empty<object>());

        // If this throws, no result is stored and no end-of-execution report is made here.
        var rowAffects = await context.GetDataContext().SqlExecutor.PbExecuteAsync(dynamicSqlStatement, Array.Empty<object>(), cancellationToken);

        var result = new ServiceStateHolder { IsSuccess = true };
        // A count of -1 is stored as 0, so 5 stays 5 but -1 becomes 0.
        result.SetSqlNRows(rowAffects == -1 ? 0 : rowAffects);
        context.Result = result;

        context.ReportStatus(context.Result.GetSqlNRows());
    }
}
