/// <summary>
/// The running totals of the server's transactions; TransactionSummaryStatistics implements it.
/// </summary>
internal interface ITransactionSummaryStatistics
{
}
