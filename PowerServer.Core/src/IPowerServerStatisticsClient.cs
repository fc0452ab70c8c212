/// <summary>
/// The statistics the server keeps, as the server service hands them on; StatisticsClientAdapter
/// implements it.
/// </summary>
internal interface IPowerServerStatisticsClient
{
}
