/// <summary>
/// TODO
/// </summary>
internal interface IRequestSummaryStatistics
{
}
