/*
 * Exposes request and transaction statistics by casting the injected service to
 * RequestStatisticsService and the environment to TransactionStatisticsCollector on every call. If
 * either is injected as another type, the call throws InvalidCastException rather than
 * construction failing.
 */
using PowerServer.Shared;

[Injection]
internal sealed class DependencyBinder
{
    private readonly ServiceBase service;
    private readonly HostEnvironment environment;
    public DependencyBinder(ServiceBase service, HostEnvironment environment)
    {
        this.service = service;
        this.environment = environment;
    }

    /// <summary>
    /// The requests kept; the flag asks for the calculated values, which the entries already hold.
    /// </summary>
    public IReadOnlyList<IRequestStatistics> GetRequests(bool includeCalculatedValues) => ((RequestStatisticsService)service).GetRequests();

    public IRequestSummaryStatistics GetRequestSummary() => ((RequestStatisticsService)service).GetSummary();

    /// <summary>
    /// Succeeded and failed transactions come from separate getters on the same collector.
    /// </summary>
    public IReadOnlyList<ITransactionStatistics> GetSucceededTransactions() => ((TransactionStatisticsCollector)environment).GetSucceeded();

    public IReadOnlyList<ITransactionStatistics> GetFailedTransactions() => ((TransactionStatisticsCollector)environment).GetFailed();

    public ITransactionSummaryStatistics GetTransactionSummary() => ((TransactionStatisticsCollector)environment).GetSummary();
}
