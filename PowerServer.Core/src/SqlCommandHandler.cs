/*
 * Executes a declared dynamic SQL request either as a SELECT or as a stored procedure, and returns
 * its rows as a parameterized data model. The SQL is resolved and typed first, then the declare
 * type picks the path. Each path logs the statement with its tag, runs it, builds the result from
 * the first row set and attaches page state. Any other declare type throws with the statement in
 * the message.
 */
using DallaVo.Data;
using PowerServer.Core;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

[RegisterFor(typeof(DeclareRequest))]
internal sealed class SqlCommandHandler : DynamicDataHandler<DeclareRequest, ParameterizedDataModel>
{
    #region [ Ctors ]

    public SqlCommandHandler(IServiceProvider serviceProvider)
        : base(serviceProvider)
    {
    }

    #endregion

    protected override async Task ExecuteQueryInternal(HandlerContext<DeclareRequest, ParameterizedDataModel> request, CancellationToken cancellationToken)
    {
        var target = request.GetTarget();
        var sql = ResolveProcedureName(target.GetSqlText(), target.GetName(), string.Empty, request.GetDataContext());
        var sqlType = statementAnalyzer.GetSqlStatementType(sql);
        // The statement kind is set from the resolved SQL before it runs, because AttachPageState
        // reads it afterwards.
        target.StatementKind(EmptyRecord.FromSqlType(sqlType));

        ParameterizedDataModel result;

        if (target.GetDeclareType() == DynamicDeclareType.SelectCommand)
        {
            request.ExecuteSqlWithTag(target.GetName(), sql, target.GetParameters());

            // Rows come back as a list and are cast to a read-only list; output parameters are
            // null on this path.
            var models = await request.GetDataContext().SqlExecutor.PbSelectAsync<DynamicModel>(sql, target.GetParameters(), cancellationToken);

            result = new ParameterizedDataModel((IReadOnlyList<DynamicModel>)models, null, 0, target.GetDataFormat()) { IsSuccess = true };
            AttachPageState(target, result, models, target.StatementKind(), target.StatementOptions());
        }
        else if (target.GetDeclareType() == DynamicDeclareType.Procedure)
        {
            // Procedure calls resolve again from the raw SQL text, splitting out the procedure
            // name and the parameters to bind.
            var (procedureName, parameters) = ResolveAndParse(target.GetSqlText(), target.GetName(), string.Empty, request.GetDataContext(), target.GetParameters(), false);
            request.ExecuteSqlWithTag(target.GetName(), procedureName, parameters);

            var executeResult = await request.GetDataContext().SqlExecutor.PbSelectProcedureAsync<DynamicModel>(procedureName, false, parameters, cancellationToken);

            var resultSets = executeResult.Value;
            var outputParameters = executeResult.OutputParameters.ToArray();
            // Only the first result set is kept; a procedure that returns no sets gives an empty
            // list, so the result has zero rows instead of failing.
            var firstSet = resultSets.FirstOrDefault();
            if (firstSet == null)
            {
                firstSet = new List<DynamicModel>();
            }

            result = new ParameterizedDataModel((IReadOnlyList<DynamicModel>)firstSet, outputParameters, 0, target.GetDataFormat()) { IsSuccess = true };
            AttachPageState(target, result, firstSet, target.StatementKind(), target.StatementOptions());
        }
        else
        {
            throw new Exception(string.Format(Messages.UnsupportedStatement(), sql));
        }

        request.Result = result;
        request.ReportDetailedError(result.RowCount(), result.ColumnCount(), result.SqlDbCode);
    }
}
