/// <summary>
/// Collects transaction statistics; TransactionStatisticsCollector implements it.
/// </summary>
internal interface HostEnvironment
{
    TransactionStatistics GetStatistics(PowerServer.Core.TransactionId transactionId);
}
