/*
 * Answers a LabeledNote request with schema only. For a select or select-blob command it reports
 * the columns the statement returns, and for a procedure it reports the first parameter schema the
 * database gives. Any other command kind throws NotSupportedException. The result starts out
 * successful, and its SqlDbCode is reported as the status at the end.
 */
using PowerScript.Bridge;
using PowerServer.Core;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

[RegisterFor(typeof(LabeledNote))]
internal sealed partial class ProcedureSchemaLoader : DynamicDataHandler<LabeledNote, DataSetMetadata>
{
    public ProcedureSchemaLoader(IServiceProvider provider) : base(provider)
    {
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<LabeledNote, DataSetMetadata> context, CancellationToken cancellationToken)
    {
        context.Result = new DataSetMetadata() { IsSuccess = true };

        if (context.GetTarget().GetDynamicCommand() == DynamicDeclareType.SelectCommand || context.GetTarget().GetDynamicCommand() == DynamicDeclareType.SelectBlobBeginCommand)
        {
            // Resolves the SQL from the namespace, request id and SQL text, then lets the data
            // context rewrite it. Blank SQL skips the rewrite, and a null context or null
            // rewritten text keeps the resolved SQL.
            string sql = ResolveProcedureName(context.GetTarget().GetNamespace(), context.GetTarget().GetRequestId(), context.GetTarget().GetSqlText(), context.GetDataContext());
            if (!string.IsNullOrWhiteSpace(sql))
            {
                sql = context.GetDataContext().CreateSqlContext(sql)?.SqlText ?? sql;
            }

            // The statement is tagged with the request id and its arguments before the schema is
            // read. The schema query itself runs with no parameters.
            context.ExecuteSqlWithTag(context.GetTarget().GetRequestId(), sql, context.GetTarget().GetArguments());
            var descriptors = await context.GetDataContext().AdoDbSchemaProvider.GetSqlColumnSchemaAsync(sql, Enumerable.Empty<IAdoDbParameter>(), cancellationToken);
            // Columns are numbered from 0 in the order the schema returns them.
            var schemas = descriptors.Select((column, index) => new ColumnDescriptor(index, column.ColumnName, column.DataType)).ToList();
            context.Result.SetResultSchemaJson(schemas);
        }
        else if (context.GetTarget().GetDynamicCommand() == DynamicDeclareType.Procedure)
        {
            var (procSql, paramValues) = ResolveAndParse(context.GetTarget().GetNamespace(), context.GetTarget().GetRequestId(), context.GetTarget().GetSqlText(), context.GetDataContext(), context.GetTarget().GetArguments(), false);
            context.ExecuteSqlWithTag(context.GetTarget().GetRequestId(), procSql, paramValues);
            var schemaParameters = await context.GetDataContext().AdoDbSchemaProvider.GetProcedureParameterSchemaAsync(procSql, cancellationToken);
            // Only the first parameter schema is kept. If none come back, the stored list holds a
            // single null.
            var outputParameterSchema = schemaParameters.FirstOrDefault();

            SetOutputParameterJson(context.Result, new List<ProcedureSchema>() { outputParameterSchema });
        }
        else
        {
            throw new NotSupportedException();
        }

        context.ReportStatus(context.Result.SqlDbCode);
    }
}
