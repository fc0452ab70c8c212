/*
 * Writes statistics messages through the logger that LoggerFactoryHelper picks from the factory,
 * at Debug, Trace or Information level. Log writes at Debug level, not Information.
 */
using Microsoft.Extensions.Logging;
using PowerServer.Core;
using PowerServer.Shared;

[Injection]
internal sealed class StatisticsLogger
{
    private readonly Microsoft.Extensions.Options.IOptionsMonitor<PowerServerOptions> powerServerOptions;
    private readonly Microsoft.Extensions.Logging.ILogger logger;
    public StatisticsLogger(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Microsoft.Extensions.Options.IOptionsMonitor<PowerServerOptions> powerServerOptions)
    {
        this.powerServerOptions = powerServerOptions;
        this.logger = LoggerFactoryHelper.GetStatisticsLogger(loggerFactory);
    }

    public void Log(string message) => this.logger.LogDebug(message);

    public void LogTrace(string message) => this.logger.LogTrace(message);

    public void LogInformation(string message) => this.logger.LogInformation(message);
}
