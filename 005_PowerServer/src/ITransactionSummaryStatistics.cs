/// <summary>
/// TODO
/// </summary>
internal interface ITransactionSummaryStatistics
{
}
