/// <summary>
/// Collects transaction statistics; TransactionStatisticsCollector implements it.
/// </summary>
internal interface HostEnvironment
{
}
