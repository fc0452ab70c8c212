/*
 * Runs a stored procedure for a tagged request and turns the outcome into a ChildItems result.
 * ExecuteQueryInternal builds the procedure text and parameters and executes them through the data
 * context's SQL executor. It passes each returned output, together with the output parameters and
 * properties, to SetSignal, which appends to one shared message list. Finally it reports each
 * message as a detailed error or, when there are none, a plain status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;
using RalmeLia.Data;

[RegisterFor(typeof(TaggedMessage))]
internal sealed class ProcedureRunner : DynamicDataHandler<TaggedMessage, ChildItems>
{
    public ProcedureRunner(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<TaggedMessage, ChildItems> context, CancellationToken cancellationToken)
    {
        var executor = new ChildItems();
        // The list has to exist before SetSignal runs, because SetSignal receives
        // executor.Messages() and appends to it.
        executor.Messages(new List<ResultBase>());

        var server = context.GetTarget();
        var task = GetProcedureNameAndParameters(server.GetQuery(), server.GetDbType(), server.GetArguments(), context.GetDataContext(), server.GetNullKeyword(), true);
        var queryText = task.Item1;
        var p = task.Item2;

        context.ExecuteSqlWithTag(server.GetDbType(), queryText, p);
        var procedureResult = await context.GetDataContext().SqlExecutor.PbSelectProcedureAsync<DynamicModel>(queryText, true, p, cancellationToken);
        var outputs = procedureResult.Value;
        // The output parameters are copied to one array, so every SetSignal call below gets the
        // same snapshot.
        var outputParameters = procedureResult.OutputParameters.ToArray();
        var databaseType = context.GetDataContext().ContextOptions.DatabaseType;
        if (outputs.Count > 0)
        {
            foreach (var output in outputs)
                SetSignal(server, output, procedureResult.Properties, outputParameters, executor.Messages(), databaseType);
        }
        else
        {
            // With no outputs, SetSignal still runs once on an empty list, so output parameters
            // and properties are handled either way.
            SetSignal(server, new List<DynamicModel>(), procedureResult.Properties, outputParameters, executor.Messages(), databaseType);
        }

        // IsSuccess is set to true even when messages follow; errors reach the caller only through
        // ReportDetailedError.
        executor.IsSuccess = true;
        context.Result = executor;

        if (executor.Messages().Count > 0)
        {
            foreach (var message in executor.Messages())
            {
                // Each message has to be a DynamicModelReader, or this cast throws
                // InvalidCastException.
                var reader = (DynamicModelReader)message;
                context.ReportDetailedError(reader.GetCode(), reader.GetLine(), reader.SqlDbCode);
            }
        }
        else
        {
            context.ReportStatus(executor.SqlDbCode);
        }
    }
}
