using System;

/// <summary>
/// Handles NamedRequest requests, with ParameterizedCommand as the command type.
/// </summary>
[RegisterFor(typeof(NamedRequest))]
internal sealed class ExecuteProcedureHandler : ProcedureHandler<NamedRequest, ParameterizedCommand>
{
    public ExecuteProcedureHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    /// <summary>
    /// Runs the statement's procedure with the request's arguments; the reply carries its output
    /// parameters and return value, a result set it gives is not read.
    /// </summary>
    protected override async System.Threading.Tasks.Task ExecuteQueryInternal(HandlerContext<NamedRequest, ParameterizedCommand> context, System.Threading.CancellationToken cancellationToken)
    {
        var target = context.GetTarget();
        var (sql, parameters) = ResolveAndParse(target.GetModuleOrModelName(), target.GetSqlId(), string.Empty, context.GetDataContext(), target.GetArguments(), false);
        context.ExecuteSqlWithTag(target.GetSqlId(), sql, parameters);
        var result = await DallaVo.Data.ISqlExecutorExtensions.PbSelectProcedureAsync<RalmeLia.Data.DynamicModel>(context.GetDataContext().SqlExecutor, sql, false, parameters, cancellationToken);
        context.Result = new DynamicModelReader(new System.Collections.Generic.List<RalmeLia.Data.DynamicModel>(), result.OutputParameters.ToArray(), null, 0, target.GetDataFormat()) { IsSuccess = true };
        context.ReportStatus(context.Result.SqlDbCode);
    }
}
