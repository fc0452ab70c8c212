/*
 * Exposes request and transaction statistics as IPowerServerStatisticsClient, registered through
 * the Injection attribute. Each method forwards straight to the DependencyBinder given at
 * construction, with no caching or filtering of its own.
 */
using PowerServer.Core;
using PowerServer.Shared;
using System.Collections.Generic;

[Injection(typeof(IPowerServerStatisticsClient))]
internal sealed class StatisticsClientAdapter : IPowerServerStatisticsClient
{
    private readonly DependencyBinder statisticsManager;

    public StatisticsClientAdapter(DependencyBinder statisticsManager)
    {
        this.statisticsManager = statisticsManager;
    }

    /// <summary>
    /// The flag is passed through unchanged; deciding which values to compute is left to the
    /// binder.
    /// </summary>
    public IReadOnlyList<IRequestStatistics> GetRequestsStatistics(bool includeCalculatedValues)
        => this.statisticsManager.GetRequests(includeCalculatedValues);

    public IRequestSummaryStatistics GetRequestSummaryStatistics()
        => this.statisticsManager.GetRequestSummary();

    public IReadOnlyList<ITransactionStatistics> GetSucceedTransactionsStatistics()
        => this.statisticsManager.GetSucceededTransactions();

    public IReadOnlyList<ITransactionStatistics> GetFailedTransactionsStatistics()
        => this.statisticsManager.GetFailedTransactions();

    public ITransactionSummaryStatistics GetTransactionSummaryStatistics()
        => this.statisticsManager.GetTransactionSummary();
}
