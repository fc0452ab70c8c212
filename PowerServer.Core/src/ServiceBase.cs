/// <summary>
/// Collects request statistics; RequestStatisticsService implements it.
/// </summary>
internal interface ServiceBase
{
}
