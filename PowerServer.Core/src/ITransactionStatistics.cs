/// <summary>
/// The statistics of one transaction; TransactionStatistics implements it.
/// </summary>
internal interface ITransactionStatistics
{
}
