/*
 * A base request processor turns a dynamic request into a typed handler context, lets a subclass
 * run it, and copies the result back onto the request. It takes the three services it needs from
 * the service provider once, at construction. Its helpers turn a module or data-model name plus a
 * statement number into SQL text when no text is given, and can pass that text through the
 * statement analyzer. A stored-procedure result copies output values from a successful command and
 * offers a serializable snapshot of some of them.
 */
using System;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Core;
using RalmeLia.Data;

internal abstract class ProcedureHandler<TParameter, TResult> : IRequestProcessor where TParameter : DynamicRequestBase where TResult : ResultBase, new()
{
    protected readonly IServiceProvider serviceProvider;
    protected readonly IRequestContext nameResolver;
    protected readonly ISqlStatementAnalyzer statementAnalyzer;
    protected readonly StatisticsLogger dispatcher;

    protected ProcedureHandler(IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
        // GetRequiredService throws when a service is not registered, so a missing service fails
        // construction rather than a later request.
        nameResolver = serviceProvider.GetRequiredService<IRequestContext>();
        statementAnalyzer = serviceProvider.GetRequiredService<ISqlStatementAnalyzer>();
        dispatcher = serviceProvider.GetRequiredService<StatisticsLogger>();
    }

    async Task IRequestProcessor.ProcessAsync(DynamicRequestHandler request, CancellationToken cancellationToken)
    {
        // The request's target must be a TParameter, because the cast throws otherwise.
        var context = new HandlerContext<TParameter, TResult>((TParameter)request.GetTarget(), request.GetRequestContext());
        context.SetDataContext(request.GetDataContext());
        await ExecuteQueryInternal(context, cancellationToken);
        // This line runs only when the subclass finishes without throwing, so a failed run leaves
        // request.Result as it was.
        request.Result = context.Result;
    }

    protected abstract Task ExecuteQueryInternal(HandlerContext<TParameter, TResult> requestData, CancellationToken cancellationToken);

    protected (string sql, object[] sqlArguments) ResolveAndParse(string moduleOrDataModelName, string sqlNo, string sql, DataContext context, object[] args, bool autoWrapScriptIntoTransaction)
    {
        sql = ResolveQuerySql(moduleOrDataModelName, sqlNo, sql);

        (string parsedSql, object[] sqlArguments) = statementAnalyzer.ParseProcedure(context, sql, args, autoWrapScriptIntoTransaction);

        return (parsedSql, sqlArguments);
    }

    protected string ResolveProcedureName(string moduleOrDataModelName, string sqlNo, string sql, DataContext context)
    {
        return ResolveQuerySql(moduleOrDataModelName, sqlNo, sql);
    }

    private string ResolveQuerySql(string moduleOrDataModelName, string sqlNo, string sql)
    {
        // SQL is looked up only when a number is given and no text is. With sqlNo "5" and sql
        // null, the text is resolved by name. Any non-blank sql wins over the number, and when
        // both are blank, sql comes back unchanged.
        if (!string.IsNullOrWhiteSpace(sqlNo) && string.IsNullOrWhiteSpace(sql))
        {
            sql = nameResolver.Resolve(moduleOrDataModelName, sqlNo);
        }
        return sql;
    }
}

internal sealed class DefaultHandler : RequestHandlerBase
{
}

internal sealed class StoredProcedureResult2 : BaseResult, IStoreProcedureResult, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new ResultSnapshot(this);

    private readonly object _returnValue;
    private readonly string _outputData;
    private readonly DataFormat _dataFormat;
    private readonly int _columnCount;
    private readonly string _columnsData;
    private readonly int _rowCount;

    public StoredProcedureResult2(RequestMainDataBase reqData, ResultBase dbResponse) : base(reqData, dbResponse)
    {
        // Any other kind of response leaves every field at its default, null or zero, and sets no
        // SQL code here.
        if (dbResponse is ParameterizedCommand command)
        {
            transactionInfo.SQLCode = command.GetSqlCode();
            if (command.IsSuccess)
            {
                _outputData = command.GetOutputData();
                _dataFormat = command.GetDataFormat();
                _returnValue = command.GetReturnValue();
                _columnCount = command.GetColumnCount();
                _columnsData = command.GetColumnsData();
                _rowCount = command.GetRowCount();
                // The command is released only after all six values have been read from it.
                command.Release();
                return;
            }
            // A failed command has its SQL code replaced with -1, and the output fields keep their
            // defaults.
            transactionInfo.SQLCode = -1;
        }
    }

    public object ReturnValue => _returnValue;

    public string OutputData => _outputData;

    public DataFormat DataFormat => _dataFormat;

    public int ColumnCount => _columnCount;

    public string ColumnsData => _columnsData;

    public int RowCount => _rowCount;

    private sealed class ResultSnapshot : ResultEnvelope
    {
        private readonly string _sqlId;
        private readonly string _sqlStatement;
        private readonly string _outputData;
        private readonly object _returnValue;

        /// <summary>
        /// The values are copied when the snapshot is made.
        /// </summary>
        public ResultSnapshot(StoredProcedureResult2 result) : base(result)
        {
            _sqlId = result.GetSqlId();
            _sqlStatement = result.GetSqlStatement();
            _outputData = result.OutputData;
            _returnValue = result.ReturnValue;
        }

        [JsonPropertyOrder(18)]
        public string SqlId => _sqlId;

        [JsonPropertyOrder(19)]
        public string SqlStatement => _sqlStatement;

        [JsonPropertyOrder(20)]
        public string OutputData => _outputData;

        [JsonPropertyOrder(21)]
        public object ReturnValue => _returnValue;
    }
}
