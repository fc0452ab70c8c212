/*
 * Handles a dynamic declare command. It resolves the command's SQL, passes it to
 * ExecuteSqlWithTag, then runs it as either a cursor select or a stored procedure. Each result set
 * becomes a data source on the request state, and page state is attached to it. Any other declare
 * type is rejected. Error details are reported last, from the data source held on the result.
 */
using DallaVo.Data;
using PowerServer.Core;
using RalmeLia.Data;

[RegisterFor(typeof(DynamicDeclareCommand))]
internal sealed class DynamicSelectHandler : DynamicDataHandler<DynamicDeclareCommand, RequestState>
{
    public DynamicSelectHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<DynamicDeclareCommand, RequestState> context, CancellationToken cancellationToken)
    {
        context.Result = new RequestState { IsSuccess = true };

        // The SQL is resolved from the model name, the SQL id and the command's own statement.
        var sqlSyntax = ResolveProcedureName(context.GetTarget().GetModelName(), context.GetTarget().GetSqlId(), context.GetTarget().GetStatement(), context.GetDataContext());
        // The tag call happens before execution, so it still runs when the query then throws.
        context.ExecuteSqlWithTag(context.GetTarget().GetSqlId(), sqlSyntax, context.GetTarget().GetBindVariables());

        if (context.GetTarget().GetDeclareType() == DynamicDeclareType.Cursor)
        {
            var rows = await context.GetDataContext().SqlExecutor.PbSelectAsync<DynamicModel>(sqlSyntax, context.GetTarget().GetBindVariables(), cancellationToken);
            // A cursor select has no procedure column metadata or bind variables to carry, so an
            // empty property list and null are passed.
            var dataSource = context.Result.CreateDataSource(DynamicDeclareType.Cursor, rows, new List<IReadOnlyList<IPropertyMeta>>(), null, 0, context.GetTarget().GetDataFormat());
            AttachPageState(context.GetTarget(), dataSource, rows, context.GetTarget().GetSqlInfo(), context.GetTarget().GetResultOption());
        }
        else if (context.GetTarget().GetDeclareType() == DynamicDeclareType.Procedure)
        {
            var rawResult = await context.GetDataContext().SqlExecutor.PbSelectProcedureAsync<DynamicModel>(sqlSyntax, false, context.GetTarget().GetBindVariables(), cancellationToken);
            // Each result set the procedure returns gets its own data source, and its rows are
            // cleared once page state has been attached.
            foreach (var item in rawResult.Value)
            {
                var dataSource = context.Result.CreateDataSource(DynamicDeclareType.Procedure, item, rawResult.Properties, context.GetTarget().GetBindVariables(), 0, context.GetTarget().GetDataFormat());
                AttachPageState(context.GetTarget(), dataSource, item, context.GetTarget().GetSqlInfo(), context.GetTarget().GetResultOption());
                item.Clear();
            }
        }
        else
        {
            // The error message includes the declare type that was rejected.
            throw new InvalidOperationException(string.Format(Messages.UnsupportedDeclareType(), context.GetTarget().GetDeclareType()));
        }

        // This runs after either branch, so the codes come from whatever data source the result
        // holds once execution ends.
        context.ReportDetailedError(context.Result.GetDataSource().GetSqlCode(), context.Result.GetDataSource().GetSqlNRows(), context.Result.SqlDbCode);
    }
}
