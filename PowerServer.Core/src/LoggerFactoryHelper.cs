using Microsoft.Extensions.Logging;

/// <summary>
/// The server's loggers: the general one and the one statistics go to, so their output can be
/// routed apart.
/// </summary>
internal static class LoggerFactoryHelper
{
    public const string CategoryName = "PowerServer";

    public const string StatisticsCategoryName = "PowerServer.Statistics";

    public static ILogger CreateLogger(ILoggerFactory loggerFactory) => loggerFactory.CreateLogger(CategoryName);

    public static ILogger GetLogger(ILoggerFactory loggerFactory) => CreateLogger(loggerFactory);

    public static ILogger GetPowerLogger(this ILoggerFactory loggerFactory) => CreateLogger(loggerFactory);

    public static ILogger GetStatisticsLogger(ILoggerFactory loggerFactory) => loggerFactory.CreateLogger(StatisticsCategoryName);
}
