/// <summary>
/// TODO
/// </summary>
internal interface IRequestStatistics
{
}
