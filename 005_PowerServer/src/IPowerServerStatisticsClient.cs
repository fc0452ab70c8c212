/// <summary>
/// TODO
/// </summary>
internal interface IPowerServerStatisticsClient
{
}
