/*
 * Runs each call of a SQL preview command and records, per call, an affected-row count plus any
 * output values. ExecuteQueryInternal picks a path for each call: stored procedure, insert,
 * update, delete or select. Update and delete both get their count from ExecuteSelectCount. Each
 * path returns a QueryResult holding a count and a value list. After the loop, the counts and
 * output values are appended to the handler's IntegerListHolder result.
 */
using DallaVo.Data;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

[RegisterFor(typeof(SqlPreviewCommand))]
internal sealed partial class DynamicDataAccess : ProcedureHandler<SqlPreviewCommand, IntegerListHolder>
{
    public DynamicDataAccess(IServiceProvider serviceProvider)
        : base(serviceProvider)
    {
    }

    /// <summary>
    /// Counts get one entry per call, in call order. For example, an insert followed by a delete
    /// that removes three rows yields counts [1, 3].
    /// </summary>
    protected override async Task ExecuteQueryInternal(HandlerContext<SqlPreviewCommand, IntegerListHolder> context, CancellationToken ctk)
    {
        // The result is marked successful before any call runs, and nothing in this method resets
        // it.
        context.Result = new IntegerListHolder { IsSuccess = true };
        var counts = new List<int>();
        var values = new List<object>();
        // The output-parameter list is copied with ToList, so clearing it below leaves the
        // target's own list untouched.
        var paramVariables = context.GetTarget().GetOutputParameters().ToList();

        foreach (var cmd in context.GetTarget().GetCalls())
        {
            context.ExecuteSqlWithTag(string.Empty, cmd.GetDataSourceFullName(), cmd.GetParamValues());

            QueryResult result;
            // IsProcedure is read from the target, not from the call, so every call in one command
            // takes the same branch.
            if (context.GetTarget().IsProcedure())
            {
                result = await this.ExecuteProcedure(context.GetDataContext(), cmd, paramVariables, ctk);
            }
            else
            {
                // Any type other than Insert, Update or Delete falls through to the select path.
                var sqlType = this.ExecuteCommandType(cmd.GetDataSourceFullName());
                if (sqlType == PowerServer.Core.SqlType.Insert)
                {
                    result = await this.ExecuteInsert(context.GetDataContext(), context.GetTarget().GetTableName(), cmd, context.GetTarget().GetInputParameters(), paramVariables, ctk);
                }
                else if (sqlType == PowerServer.Core.SqlType.Update)
                {
                    result = await this.ExecuteUpdate(context.GetDataContext(), context.GetTarget().GetTableName(), cmd, context.GetTarget().GetInputParameters(), paramVariables, ctk);
                }
                else if (sqlType == PowerServer.Core.SqlType.Delete)
                {
                    result = await this.ExecuteCommand(context.GetDataContext(), cmd, ctk);
                }
                else
                {
                    result = await this.ExecuteSelect(context.GetDataContext(), cmd, ctk);
                }
            }

            // After the first call, the list is cleared. Later calls therefore receive an empty
            // list, and only the first call's output values reach the result.
            if (paramVariables.Any())
            {
                values.AddRange(result.GetValues());
                paramVariables.Clear();
            }

            counts.Add(result.GetCount());
            context.ReportStatus(0);
        }

        // The counts and values reach the result only after every call finishes; an exception in
        // any call skips both appends.
        JsonDeserializer.AddRange(context.Result.GetOutputValues(), values);
        JsonDeserializer.AddRange(context.Result.GetCounts(), counts);
    }

    /// <summary>
    /// The count is always 0 on this path. Values come from the first returned row, or from a null
    /// first row when the sequence is empty. A null result gives an empty list.
    /// </summary>
    private async Task<QueryResult> ExecuteSelect(DataContext dataSession, ProcedureCall cmd, CancellationToken ctk)
    {
        var result = await dataSession.SqlExecutor.PbSelectAsync<DynamicModel>(cmd.GetDataSourceFullName(), cmd.GetParamValues(), ctk);
        if (result != null)
        {
            return new QueryResult(0, this.ExecuteCommandDynamicModel(result.FirstOrDefault()));
        }

        return new QueryResult(0, new List<object>());
    }

    /// <summary>
    /// Reports a count of 1 on both branches. When the generated insert returns no result set,
    /// output values are read back through output parameters; otherwise they come from the single
    /// row the insert SQL returns.
    /// </summary>
    private async Task<QueryResult> ExecuteInsert(DataContext dataSession, string targetTable, ProcedureCall cmd, IList<PowerServer.Core.SqlParameter> paramValues, IList<PowerServer.Core.SqlParameter> paramVariables, CancellationToken ctk)
    {
        var sql = new StringBuilder();
        var resultMapping = dataSession.AdoDbSqlProvider.UpdateSqlGenerator.AppendRawInsertSql(sql, cmd.GetDataSourceFullName(), this.ExecuteCommandSchemaTools(dataSession.ContextOptions, targetTable, paramValues, paramVariables), 0);

        if (resultMapping == ResultSetMapping.NoResultSet)
        {
            // Parameter order is the call's own values, then each input parameter's value, then
            // one output slot per output variable.
            var parameters = new List<object>(cmd.GetParamValues());
            parameters.AddRange(paramValues.Select(c => c.ParameterValue));

            sql.Insert(0, dataSession.AdoDbSqlProvider.SqlGenerationHelper.SqlBegin);
            sql.Append(dataSession.AdoDbSqlProvider.SqlGenerationHelper.SqlEnd);

            foreach (var param in paramVariables)
            {
                var placehold = $"{dataSession.AdoDbSqlProvider.SqlGenerationHelper.OutputParameterPlacehold}{StringResolver.Resolve(-1034313897)}{param.ParameterName}";
                // A Category of 2 adds a resolved suffix to the type name before it is mapped to a
                // data type.
                var outputValueType = param.Category == 2 ? StringTruncator.ToDataType($"{param.ParameterType}{StringResolver.Resolve(-1034290144)}") : StringTruncator.ToDataType(param.ParameterType);
                parameters.Add(ParamValue.Output(placehold, outputValueType));
            }

            // Executing the statement fills in the Value of each output ParamValue added above.
            await dataSession.SqlExecutor.PbExecuteAsync(sql.ToString(), parameters.ToArray(), ctk);

            // Only ParamValue entries are collected, so plain input values are dropped. The
            // outputs added in the loop keep their output-variable order.
            var outputParameters = parameters.OfType<ParamValue>().Select(c => c.Value).ToList();
            return new QueryResult(1, outputParameters);
        }

        var result = await dataSession.SqlExecutor.PbSelectOneAsync<DynamicModel>(sql.ToString(), cmd.GetParamValues(), ctk);
        return new QueryResult(1, this.ExecuteCommandDynamicModel(result));
    }

    /// <summary>
    /// Builds raw update SQL wrapped in the provider's begin and end text. It reads the count
    /// either from an int output parameter or, when the SQL yields a result set, from the returned
    /// row.
    /// </summary>
    private async Task<int> ExecuteSelectCount(DataContext dataSession, ProcedureCall cmd, CancellationToken ctk)
    {
        var sql = new StringBuilder();
        var resultMapping = dataSession.AdoDbSqlProvider.UpdateSqlGenerator.AppendRawUpdateSql(sql, cmd.GetDataSourceFullName(), 0);
        sql.Insert(0, dataSession.AdoDbSqlProvider.SqlGenerationHelper.SqlBegin).Append(dataSession.AdoDbSqlProvider.SqlGenerationHelper.SqlEnd);

        if (resultMapping == ResultSetMapping.NoResultSet)
        {
            var outputVariableParam = ParamValue.Output(dataSession.AdoDbSqlProvider.SqlGenerationHelper.OutputParameterPlacehold, typeof(int));
            var sqlValues = new List<object>(cmd.GetParamValues()) { outputVariableParam };

            // 执行此 SQL，会更新后 output 变量会从数据库回传赋值。
            await dataSession.SqlExecutor.PbExecuteAsync(sql.ToString(), sqlValues.ToArray(), ctk);
            var result = (int)ValueConvert.Convert(outputVariableParam.Value!, typeof(int));

            return result;
        }
        else
        {
            // 如果 SQL 中没有 output 变量，则通过执行映射后的 SQL 获取数据
            var result = await dataSession.SqlExecutor.PbSelectOneAsync<DynamicModel>(sql.ToString(), cmd.GetParamValues(), ctk);
            var count = this.ExecuteCommandCount(result);

            return count;
        }
    }

    /// <summary>
    /// Used for Delete. It returns the count from ExecuteSelectCount and no output values.
    /// </summary>
    private async Task<QueryResult> ExecuteCommand(DataContext dataSession, ProcedureCall cmd, CancellationToken ctk)
    {
        var count = await this.ExecuteSelectCount(dataSession, cmd, ctk);

        return new QueryResult(count, new List<object>());
    }

    /// <summary>
    /// Values follow the order of paramVariables. A name with no matching output parameter adds
    /// null, so positions stay aligned. Names are compared with case-sensitive string equality.
    /// </summary>
    private async Task<QueryResult> ExecuteProcedure(DataContext dataSession, ProcedureCall cmd, IList<PowerServer.Core.SqlParameter> paramVariables, CancellationToken ctk)
    {
        var result = await dataSession.SqlExecutor.PbSelectProcedureAsync<DynamicModel>(cmd.GetDataSourceFullName(), false, cmd.GetParamValues(), ctk);

        var paramValues = new List<object>();
        foreach (var paramVariable in paramVariables)
        {
            // FirstOrDefault means that if names repeat, the first match wins.
            var outputParam = result.OutputParameters.FirstOrDefault(c => c.Name.Equals(paramVariable.ParameterName));
            if (outputParam is not null)
            {
                paramValues.Add(outputParam.Value!);
                continue;
            }

            paramValues.Add(null!);
        }

        return new QueryResult(1, paramValues);
    }

    /// <summary>
    /// The count comes from running the update first. When output variables exist, a follow-up
    /// SELECT reads those columns from the target table, filtered by one condition per primary key.
    /// Its values are taken in key order.
    /// </summary>
    private async Task<QueryResult> ExecuteUpdate(DataContext dataSession, string targetTable, ProcedureCall cmd, IList<PowerServer.Core.SqlParameter> primaryKeys, IList<PowerServer.Core.SqlParameter> paramVariables, CancellationToken ctk)
    {
        var selectCount = await this.ExecuteSelectCount(dataSession, cmd, ctk);
        if (paramVariables.Any())
        {
            var sql = new StringBuilder();
            sql.Append($"{SqlKeywords.SELECT}{StringResolver.Resolve(-1034296915)}");

            var separator = string.Empty;
            // Null entries are skipped. The separator becomes a comma only after the first column
            // is written, so no leading comma appears.
            foreach (var param in paramVariables)
            {
                if (param is not null)
                {
                    sql.Append(separator).Append(this.CombinationHead(param.ParameterName, dataSession.ContextOptions)).Append(' ');
                    separator = ",";
                }
            }

            sql.Append($"{SqlKeywords.FROM}{StringResolver.Resolve(-1034296915)}")
                .Append(this.CombinationHead(targetTable, dataSession.ContextOptions))
                .Append(StringResolver.Resolve(-1034296915) + $"{SqlKeywords.WHERE}{StringResolver.Resolve(-1034296915)}" + StringResolver.Resolve(-1034313889));

            // Each key adds its own AND clause with a placeholder, which the key values in
            // allValues fill by position.
            foreach (var param in primaryKeys)
            {
                sql.Append($"{SqlKeywords.AND}{StringResolver.Resolve(-1034296915)}{this.CombinationHead(param.ParameterName, dataSession.ContextOptions)}{StringResolver.Resolve(-1034313909)}");
            }

            var allValues = primaryKeys.Select(c => c.ParameterValue).ToArray();
            var result = await dataSession.SqlExecutor.PbSelectOneAsync<DynamicModel>(sql.ToString(), allValues, ctk);

            return new QueryResult(selectCount, this.ExecuteCommandDynamicModel(result));
        }

        return new QueryResult(selectCount, new List<object>());
    }

    private sealed partial class QueryResult
    {
        /// <summary>
        /// The number of affected or inserted rows reported for one call.
        /// </summary>
        private readonly int count;
        /// <summary>
        /// Values returned to the caller, in output-parameter order when they come from
        /// ExecuteProcedure or from an insert's output parameters.
        /// </summary>
        private readonly IList<object> values;

        public QueryResult(int count, IList<object> values)
        {
            this.count = count;
            this.values = values;
        }
    }
}
