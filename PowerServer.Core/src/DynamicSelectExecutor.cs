/*
 * Runs a dynamic select. It resolves the procedure name from the target's database and statement
 * names, records the call with ExecuteSqlWithTag, then selects DynamicModel rows and wraps them in
 * a successful DynamicModelResult in the target's data format.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;
using RalmeLia.Data;

[RegisterFor(typeof(DynamicRequest))]
internal sealed class DynamicSelectExecutor : DynamicDataHandler<DynamicRequest, DynamicModelResult>
{
    public DynamicSelectExecutor(System.IServiceProvider requestServices)
        : base(requestServices)
    {

    }
    protected override async Task ExecuteQueryInternal(HandlerContext<DynamicRequest, DynamicModelResult> context,
        CancellationToken token)
    {
        string procedureName = ResolveProcedureName(context.GetTarget().GetDatabaseName(),
            context.GetTarget().GetStatementName(), string.Empty, context.GetDataContext());
        context.ExecuteSqlWithTag(context.GetTarget().GetStatementName(), procedureName, context.GetTarget().GetArguments());
        var models = await context.GetDataContext().SqlExecutor.PbSelectAsync<DynamicModel>(procedureName,
            context.GetTarget().GetArguments(), token);
        // The cast throws InvalidCastException if the returned collection does not implement
        // IReadOnlyList.
        var result = new DynamicModelResult((IReadOnlyList<DynamicModel>)models, 0, context.GetTarget().GetDataFormat())
        { IsSuccess = true };
        // Page state is attached with both page values at 0.
        AttachPageState(context.GetTarget(), result, models, 0, 0);
        context.Result = result;
        context.ReportError(result.GetColumnCount(), result.GetRowCount());
    }
}
