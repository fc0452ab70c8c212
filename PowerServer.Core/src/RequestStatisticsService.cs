/*
 * Collects statistics for each request. Every request is counted in the summary and traced to the
 * statistics logger. Its details go into a bounded queue only when the current options track
 * details for successes or, separately, for failures.
 */
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Core;
using PowerServer.Shared;
using System;

[Injection(typeof(ServiceBase))]
internal sealed class RequestStatisticsService : ServiceBase
{
    #region Fields
    private IStatisticsFilter filter;
    private Microsoft.Extensions.Options.IOptionsMonitor<PowerServerOptions> powerServerOptions;

    private BoundedQueue<IRequestStatistics> toCollectingQueue;

    private readonly StatisticsLogger statisticsLogger;
    private readonly RequestSummaryStatistics summaryStatistics = new RequestSummaryStatistics();
    #endregion Fields

    #region Constructors
    public RequestStatisticsService(IStatisticsFilter filter, Microsoft.Extensions.Options.IOptionsMonitor<PowerServerOptions> powerServerOptions, IServiceProvider provider)
    {
        this.powerServerOptions = powerServerOptions;
        this.filter = filter;
        // The queue's capacity is read only once, when the service is built.
        this.toCollectingQueue = new BoundedQueue<IRequestStatistics>(this.powerServerOptions.CurrentValue.StatisticsOptions.CountOfRequestDetailsToKeep);

        statisticsLogger = provider.GetRequiredService<StatisticsLogger>();
    }
    #endregion Constructors

    public void Add(IRequestStatistics statistics)
    {
        // Options are read on every call, so a change to the tracking switches applies from the
        // next request on.
        var options = this.powerServerOptions.CurrentValue.StatisticsOptions;
        // A request counts as transactional when its TransactionId is not null.
        this.summaryStatistics.Count(statistics.DbRequestKind, statistics.IsSuccess, statistics.TransactionId is not null);
        if ((statistics.IsSuccess && options.TrackRequestDetails) || (!statistics.IsSuccess && options.TrackFailedRequestDetails))
        {
            this.toCollectingQueue.Enqueue(statistics);
        }
        this.statisticsLogger.LogTrace($"{statistics.DbRequestKind} {statistics.SqlStatement} {statistics.ExecutionTime}");
    }

    /// <summary>
    /// The outer ToList returns a separate list, so later enqueues do not change what the caller
    /// holds.
    /// </summary>
    public IReadOnlyList<IRequestStatistics> GetRequests() => this.toCollectingQueue.ToList().ToList();

    public IRequestSummaryStatistics GetSummary() => this.summaryStatistics;

    public StatisticsLogger GetLogger() => this.statisticsLogger;
}
