/// <summary>
/// Filters the statistics the server keeps. The statistics classes take it but call no member on
/// it.
/// </summary>
internal interface IStatisticsFilter
{
}

/// <summary>
/// The filter the container hands the statistics classes; it holds no rule.
/// </summary>
[Injection(typeof(IStatisticsFilter))]
internal sealed class StatisticsFilter : IStatisticsFilter
{
}
