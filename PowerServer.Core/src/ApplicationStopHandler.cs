/*
 * Runs the health monitor's CheckAsync on a repeating timer, passing the application's stopping
 * token so a check can end when the host shuts down. The timer starts stopped; ChangeInterval
 * starts it, changes its period or stops it again. Each tick skips if the previous check has not
 * finished. Trace messages are logged before and after each check, and any exception from the
 * check is logged instead of being thrown.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

internal sealed partial class ApplicationStopHandler
{
    private readonly Timer timer;

    private readonly ILogger logger;

    private readonly IHealthMonitor monitor;

    private readonly IHostApplicationLifetime lifetime;

    private bool executing;

    private TimeSpan interval;

    public ApplicationStopHandler(IHealthMonitor monitor, ILogger logger, IHostApplicationLifetime lifetime)
    {
        this.monitor = monitor;

        this.logger = logger;

        this.lifetime = lifetime;

        timer = new Timer(OnTimer);

        // The timer stays stopped until ChangeInterval gets a finite value.
        ChangeInterval(Timeout.InfiniteTimeSpan);
    }

    private async void OnTimer(object? state)
    {
        // Because the handler is async void, the timer callback returns at the first await, so a
        // later tick can arrive while a check is still running; this flag makes such ticks return
        // at once.
        if (IsExecuting())
        {
            return;
        }

        string monitorName = monitor.GetType().Name;

        try
        {
            try
            {
                SetExecuting(true);

                logger.LogTrace(StringResolver.Resolve(-1034318771), monitorName);

                await monitor.CheckAsync(lifetime.ApplicationStopping);
            }
            catch (Exception e)
            {
                logger.LogTrace(e, StringResolver.Resolve(-1034318424) + monitorName + StringResolver.Resolve(-1034318441) + e.Message);
            }
        }
        finally
        {
            // Runs even when CheckAsync throws, so one failed check does not block every later
            // tick.
            SetExecuting(false);

            logger.LogTrace(StringResolver.Resolve(-1034318458), monitorName);
        }
    }

    /// <summary>
    /// The value is both due time and period: 30 seconds runs the first check after 30 seconds and
    /// then every 30 seconds, while Timeout.InfiniteTimeSpan stops the timer.
    /// </summary>
    public void ChangeInterval(TimeSpan value)
    {
        interval = value;
        timer.Change(value, value);
    }

    private bool IsExecuting() => executing;

    private void SetExecuting(bool value) => executing = value;
}
