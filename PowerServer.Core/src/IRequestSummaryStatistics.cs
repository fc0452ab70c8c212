/// <summary>
/// The running totals of the server's requests; RequestSummaryStatistics implements it.
/// </summary>
internal interface IRequestSummaryStatistics
{
}
