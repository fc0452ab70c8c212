/*
 * Runs a triple-string query as a non-query. It resolves the SQL from the model name and SQL id,
 * tags it, executes it with the bind variables, and stores the affected row count on the row count
 * state.
 */
using DallaVo.Data;
using RalmeLia.Data;

[RegisterFor(typeof(TripleStringQuery))]
internal sealed class ExecuteNonQueryHandler2 : ProcedureHandler<TripleStringQuery, RowCountState>
{
    public ExecuteNonQueryHandler2(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<TripleStringQuery, RowCountState> context, CancellationToken cancellationToken)
    {
        context.Result = new RowCountState { IsSuccess = true };

        var sqlSyntax = ResolveProcedureName(context.GetTarget().GetModelName(), context.GetTarget().GetSqlId(), string.Empty, context.GetDataContext());
        context.ExecuteSqlWithTag(context.GetTarget().GetSqlId(), sqlSyntax, context.GetTarget().GetBindVariables());

        var result = context.Result;
        var rowsAffected = await context.GetDataContext().SqlExecutor.PbExecuteAsync(sqlSyntax, context.GetTarget().GetBindVariables(), cancellationToken);
        result.SetRowsAffect(rowsAffected);
        // Status 0 is reported whenever execution returns; a thrown error skips this line.
        context.ReportStatus(0);
    }
}
