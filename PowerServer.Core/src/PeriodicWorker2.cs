/*
 * Background service that, until stopped, waits one minute and then runs the context registry's
 * job, over and over. Failures are logged and the loop goes on; cancellation ends it without
 * logging.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

[RegistryOrder(400)]
internal sealed partial class PeriodicWorker2 : BackgroundService
{
    private readonly ContextRegistry _contextRegistry;
    private readonly ILogger _logger;

    public PeriodicWorker2(ContextRegistry contextRegistry, ILoggerFactory loggerFactory)
    {
        _contextRegistry = contextRegistry;
        _logger = LoggerFactoryHelper.CreateLogger(loggerFactory);
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // The wait comes before the job, so the first run happens a minute after start.
                await Task.Delay(GetDelay(), stoppingToken);

                await _contextRegistry.ProcessJobAsync(stoppingToken);
            }
            catch (Exception ex)
            {
                // A stop during the delay throws OperationCanceledException; it is skipped here,
                // and the loop test then ends the service.
                if (ex is not OperationCanceledException)
                {
                    _logger.LogError(ex.Message, ex);
                }
            }
        }
    }

    /// <summary>
    /// Idle transactions are looked for once a minute.
    /// </summary>
    private static TimeSpan GetDelay() => TimeSpan.FromMinutes(1);
}
