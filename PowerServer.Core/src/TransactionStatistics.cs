using Microsoft.Extensions.Options;
using PowerServer.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

internal sealed class TransactionStatistics : ITransactionStatistics
{
    private readonly TransactionId _transactionId;
    private readonly IStatisticsFilter _filter;
    private readonly TransactionStatisticsCollector _collector;
    private readonly IOptionsMonitor<PowerServerOptions> _options;
    private DateTime _createdTime;
    private DateTime _startedTime;
    private TimeSpan _executionTime;
    private TransactionStatus _transactionStatus;
    /// <summary>
    /// Concurrent queue so requests can be added from several threads; RequestsStatistics returns a
    /// snapshot copy.
    /// </summary>
    private readonly ConcurrentQueue<IRequestStatistics> _requestsStatistics = new ConcurrentQueue<IRequestStatistics>();

    public TransactionStatistics(TransactionId transactionId, IStatisticsFilter filter, TransactionStatisticsCollector collector, IOptionsMonitor<PowerServerOptions> options)
    {
        _transactionId = transactionId;
        _filter = filter;
        _collector = collector;
        _options = options;
    }

    public DateTime CreatedTime => _createdTime;

    public DateTime StartedTime => _startedTime;

    public TimeSpan ExecutionTime => _executionTime;

    public string TransactionId => _transactionId.ToString();

    public TransactionStatus TransactionStatus => _transactionStatus;

    /// <summary>
    /// Each read allocates a new list, so later additions do not show up in an earlier result.
    /// </summary>
    public IReadOnlyList<IRequestStatistics> RequestsStatistics => _requestsStatistics.ToList();

    public void AddRequest(IRequestStatistics statistics)
    {
        if (_startedTime == default)
        {
            _startedTime = DateTime.UtcNow;
            _collector.Started();
        }
        _transactionStatus = TransactionStatus.Active;
        _requestsStatistics.Enqueue(statistics);
        _collector.Request();
    }

    public void AddCommit() => End(TransactionStatus.Committed, true);

    public void AddRollback() => End(TransactionStatus.Rollbacked, false);

    private void End(TransactionStatus status, bool succeeded)
    {
        _transactionStatus = status;
        _executionTime = _startedTime == default ? TimeSpan.Zero : DateTime.UtcNow - _startedTime;
        _collector.Collect(this, succeeded);
    }
}
