/*
 * Collects transaction statistics. A summary counts created, started, requested and ended
 * transactions, while the details of finished transactions go into two bounded queues, one for
 * successes and one for failures, sized from options at construction. GetStatistics creates a
 * statistics object and passes the collector itself into it. RequestStatistics records one
 * database request: StartExecution stamps the statement and start time, SetTransaction attaches
 * the transaction data, and EndExecution works out the outcome and elapsed time before handing the
 * object to the statistics service.
 */
using System;
using Microsoft.Extensions.Options;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(HostEnvironment))]
internal sealed class TransactionStatisticsCollector : HostEnvironment
{
    private readonly BoundedQueue<ITransactionStatistics> _transactionDetails;
    private readonly BoundedQueue<ITransactionStatistics> _failedTransactionDetails;
    private readonly IStatisticsFilter _filter;
    private readonly IOptionsMonitor<PowerServerOptions> _optionsMonitor;
    private readonly TransactionSummaryStatistics _summaryStatistics = new TransactionSummaryStatistics();

    public TransactionStatisticsCollector(IStatisticsFilter filter, IOptionsMonitor<PowerServerOptions> optionsMonitor)
    {
        _optionsMonitor = optionsMonitor;
        _filter = filter;
        // The capacities are read once here, so later option changes do not resize either queue.
        _transactionDetails = new BoundedQueue<ITransactionStatistics>(_optionsMonitor.CurrentValue.StatisticsOptions.CountOfTransactionDetailsToKeep);
        _failedTransactionDetails = new BoundedQueue<ITransactionStatistics>(_optionsMonitor.CurrentValue.StatisticsOptions.CountOfFailedTransactionDetailsToKeep);
    }

    public TransactionStatistics GetStatistics(TransactionId transactionId)
    {
        // The summary counts the transaction as created before its statistics object exists.
        _summaryStatistics.Created();
        return new TransactionStatistics(transactionId, _filter, this, _optionsMonitor);
    }

    /// <summary>
    /// Keeps a finished transaction's statistics, the failed ones apart.
    /// </summary>
    public void Collect(ITransactionStatistics statistics, bool succeeded)
    {
        // The summary counts every ended transaction, but details are queued only when the
        // matching option is on. A failure with TrackFailedTransactionDetails off is therefore
        // counted but not kept.
        _summaryStatistics.Ended(succeeded);
        // Options are read on each call, so toggling tracking takes effect for the next
        // transaction.
        var options = _optionsMonitor.CurrentValue.StatisticsOptions;
        if (succeeded && options.TrackTransactionDetails)
        {
            _transactionDetails.Enqueue(statistics);
        }
        else if (!succeeded && options.TrackFailedTransactionDetails)
        {
            _failedTransactionDetails.Enqueue(statistics);
        }
    }

    public void Started() => _summaryStatistics.Started();

    public void Request() => _summaryStatistics.Request();

    public IReadOnlyList<ITransactionStatistics> GetSucceeded() => _transactionDetails.ToList().ToList();

    public IReadOnlyList<ITransactionStatistics> GetFailed() => _failedTransactionDetails.ToList().ToList();

    public ITransactionSummaryStatistics GetSummary() => _summaryStatistics;
}

internal sealed class RequestStatistics : IRequestStatistics
{
    private readonly RequestStatisticsService _statisticsService;
    private readonly StatisticsLogger _statisticsLogger;
    private DateTime _executionStart;
    private TimeSpan _executionTime;
    private bool _isSuccess;
    private int _sequence;
    private DbRequestKind _dbRequestKind;
    private RalmeLia.Data.DataFormat _requestDataFormat;
    private string _moduleOrModelName;
    private string _sqlStatement;
    private bool _hasResultSet;
    private int _columnCount;
    private int _rowCount;
    private int _resultLength;
    private int _sqlDbCode;
    private string _errorMessage;

    public RequestStatistics(RequestStatisticsService statisticsService, StatisticsLogger statisticsLogger)
    {
        _statisticsService = statisticsService;
        _statisticsLogger = statisticsLogger;
    }

    public DateTime ExecutionStart => _executionStart;

    public TimeSpan ExecutionTime => _executionTime;

    public bool IsSuccess => _isSuccess;

    [FilterOperatorAttribute(new FilterOperator[] { FilterOperator.Equals, FilterOperator.NotEquals })]
    public TransactionId TransactionId { get; private set; }

    public DbRequestKind DbRequestKind => _dbRequestKind;

    public RalmeLia.Data.DataFormat RequestDataFormat => _requestDataFormat;

    public string ModuleOrModelName => _moduleOrModelName;

    [FilterOperatorAttribute(new FilterOperator[] { FilterOperator.Equals, FilterOperator.NotEquals })]
    public string SqlId { get; private set; }

    public string SqlStatement => _sqlStatement;

    /// <summary>
    /// It starts as an empty array, and StartExecution replaces null arguments with an empty array,
    /// so it is never null.
    /// </summary>
    public object[] SqlParameters { get; private set; } = new object[0];

    public bool HasResultSet => _hasResultSet;

    public int ColumnCount => _columnCount;

    public int RowCount => _rowCount;

    public int ResultLength => _resultLength;

    public int SqlDbCode => _sqlDbCode;

    public string ErrorMessage => _errorMessage;

    /// <summary>
    /// Records the statement a request runs; the clock starts here.
    /// </summary>
    public void StartExecution(DbRequestKind kind, string sqlId, string sqlStatement, object[] arguments)
    {
        _dbRequestKind = kind;
        SqlId = sqlId;
        _sqlStatement = sqlStatement;
        SqlParameters = arguments ?? new object[0];
        _executionStart = DateTime.UtcNow;
        // Counts how many times execution has been started on this object.
        _sequence++;
    }

    /// <summary>
    /// Records how the request ended and hands the statistics to the service.
    /// </summary>
    public void EndExecution(bool isError, int sqlCode, int sqlDbCode, int affectedRows)
    {
        _isSuccess = !isError;
        _sqlDbCode = sqlDbCode;
        _rowCount = affectedRows;
        // A result set needs both a non-negative SQL code and at least one row. For example,
        // sqlCode 0 with 3 rows gives true, while sqlCode -1 with 3 rows, or sqlCode 0 with 0
        // rows, gives false.
        _hasResultSet = sqlCode >= 0 && affectedRows > 0;
        // The time is measured against the UTC start stamped by StartExecution, which must run
        // first for this value to mean anything.
        _executionTime = DateTime.UtcNow - _executionStart;
        // The object is handed over last, so the service sees every field already set.
        _statisticsService.Add(this);
    }

    public void SetTransaction(TransactionId transactionId, string moduleOrModelName, RalmeLia.Data.DataFormat dataFormat)
    {
        TransactionId = transactionId;
        _moduleOrModelName = moduleOrModelName;
        _requestDataFormat = dataFormat;
    }
}
