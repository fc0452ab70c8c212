/*
 * Executes a stored procedure for a triple-string request and turns each result set into child
 * items on the result. The SQL and procedure parameters come from ResolveAndParse. The call runs
 * first and is then tagged with those parameters. Errors are then reported once per child item, or
 * as a single status when no items were produced.
 */
using DallaVo.Data;
using RalmeLia.Data;

[RegisterFor(typeof(TripleStringRequest))]
internal sealed partial class ProcedureExecutionHandler : DynamicDataHandler<TripleStringRequest, ChildItems>
{
    public ProcedureExecutionHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<TripleStringRequest, ChildItems> context, CancellationToken cancellationToken)
    {
        context.Result = new ChildItems { IsSuccess = true };
        context.Result.SetItems(new List<ResultBase>());

        var (sqlSyntax, spParams) = ResolveAndParse(context.GetTarget().GetModelName(), context.GetTarget().GetSqlId(), string.Empty, context.GetDataContext(), context.GetTarget().GetBindVariables(), false);

        var rawResult = await context.GetDataContext().SqlExecutor.PbSelectProcedureAsync<DynamicModel>(sqlSyntax, false, spParams, cancellationToken);
        // Tagging happens after execution, so a call that throws never reaches ExecuteSqlWithTag.
        context.ExecuteSqlWithTag(context.GetTarget().GetSqlId(), sqlSyntax, spParams);

        var resultSets = rawResult.Value;
        // The output parameters are copied into an array once and shared by every MapResultSet
        // call.
        var outputParams = rawResult.OutputParameters.ToArray();

        if (resultSets.Count > 0)
        {
            foreach (var item in resultSets)
            {
                MapResultSet(context.GetTarget(), item, rawResult.Properties, outputParams, context.Result.GetItems());
                item.Clear();
            }
        }
        else
        {
            // A procedure that returns no result set is still mapped once, with an empty row list,
            // so MapResultSet still receives the column metadata and output parameters.
            MapResultSet(context.GetTarget(), new List<DynamicModel>(), rawResult.Properties, outputParams, context.Result.GetItems());
        }

        if (context.Result.GetItems().Count > 0)
        {
            foreach (var item in context.Result.GetItems())
            {
                // Each item must be a DynamicModelReader; any other type throws an invalid cast.
                var reader = (DynamicModelReader)item;
                context.ReportDetailedError(reader.GetSqlCode(), reader.GetSqlNRows(), reader.SqlDbCode);
            }
        }
        else
        {
            // With no items, the status comes from the result's own SqlDbCode.
            context.ReportStatus(context.Result.SqlDbCode);
        }
    }
}
