/*
 * Runs as a hosted background loop that, until shutdown, waits one minute and then asks the
 * session timeout service to sweep sessions.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

[RegistryOrder(300)]
internal sealed partial class PeriodicWorker : BackgroundService
{
    private readonly ILogger logger;
    private readonly SessionTimeoutService sessionTimeoutService;
    public PeriodicWorker(ConnectionNotifier notifier, ILoggerFactory loggerFactory)
    {
        this.sessionTimeoutService = (SessionTimeoutService)notifier;
        this.logger = LoggerFactoryHelper.CreateLogger(loggerFactory);
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // Waiting first means the first sweep runs a minute after start. Cancellation
                // during the wait throws, is caught below without logging, and then the loop
                // condition ends the loop.
                await Task.Delay(this.GetInterval(), stoppingToken);
                await this.sessionTimeoutService.OnSessionHandler(CancellationToken.None);
            }
            catch (Exception ex)
            {
                // Other errors are logged and the loop goes on, so one failed sweep does not stop
                // later ones.
                if (ex is not OperationCanceledException)
                {
                    this.logger.LogError(ex.Message, ex);
                }
            }
        }
    }

    /// <summary>
    /// Idle sessions are swept once a minute.
    /// </summary>
    private TimeSpan GetInterval() => TimeSpan.FromMinutes(1);
}
