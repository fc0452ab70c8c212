using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

internal sealed partial class SerializedTaskRunner
{
    private readonly ILogger logger;
    private readonly Func<Task> action;
    private readonly Timer timer;
    /// <summary>
    /// The count of 1 lets only one run of the action happen at a time.
    /// </summary>
    private readonly SemaphoreSlim semaphore;
    private readonly ConcurrentQueue<int> pending = new ConcurrentQueue<int>();

    public SerializedTaskRunner(Func<Task> action, ILogger logger)
    {
        this.action = action;
        this.logger = logger;
        // The timer is built without a due time, so it does not fire until it is started
        // elsewhere.
        timer = new Timer(OnTimer);
        semaphore = new SemaphoreSlim(1, 1);
    }

    /// <summary>
    /// Runs the action once more; a run asked for while another is going waits for it, so two runs
    /// never overlap.
    /// </summary>
    public async Task RunAsync()
    {
        pending.Enqueue(0);
        await semaphore.WaitAsync();
        try
        {
            pending.TryDequeue(out _);
            await action();
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, ex.Message);
        }
        finally
        {
            semaphore.Release();
        }
    }

    private void OnTimer(object state)
    {
        _ = RunAsync();
    }
}
