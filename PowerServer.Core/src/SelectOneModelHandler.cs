/*
 * Handles a TripleStringStatement by resolving its procedure and recording the SQL under the
 * statement's SQL id. It then selects at most one DynamicModel and returns it as a one-row result.
 * Last, it reports the column count, row count and database code.
 */
using DallaVo.Data;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

[RegisterFor(typeof(TripleStringStatement))]
internal sealed class SelectOneModelHandler : ProcedureHandler<TripleStringStatement, DynamicModelResult>
{
    public SelectOneModelHandler(IServiceProvider provider) : base(provider)
    {
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<TripleStringStatement, DynamicModelResult> request, CancellationToken cancellationToken)
    {
        // 构造数据集
        request.Result = new DynamicModelResult((IReadOnlyList<DynamicModel>)null, -1, request.GetTarget().GetDataFormat())
        {
            IsSuccess = true
        };

        string cmd = ResolveProcedureName(request.GetTarget().GetModelName(), request.GetTarget().GetSqlId(), string.Empty, request.GetDataContext());

        // The command is tagged before it runs, with the same parameters the select then uses.
        request.ExecuteSqlWithTag(request.GetTarget().GetSqlId(), cmd, request.GetTarget().GetExecuteParams());

        var model = await request.GetDataContext().SqlExecutor.PbSelectOneAsync<DynamicModel>(cmd, request.GetTarget().GetExecuteParams(), cancellationToken);

        var list = new List<DynamicModel> { model };
        // With no row, the empty successful result built above stays in place, so a missing row is
        // not an error.
        if (model is not null)
        {
            request.Result = new(list, -1, request.GetTarget().GetDataFormat())
            {
                IsSuccess = true
            };
        }

        request.ReportDetailedError(request.Result.ColumnsCount(), request.Result.Count(), request.Result.SqlDbCode);
    }
}
