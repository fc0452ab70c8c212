/// <summary>
/// TODO
/// </summary>
internal interface ITransactionStatistics
{
}
