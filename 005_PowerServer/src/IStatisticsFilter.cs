/// <summary>
/// Filters the statistics the server keeps.
/// </summary>
internal interface IStatisticsFilter
{
}
