using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using PowerServer.Shared;

[Injection(typeof(IInitializable))]
internal sealed partial class ServiceLifetimeObserver : IInitializable, IHealthMonitor
{
    private readonly ILogger _logger;
    private readonly IEnumerable<ApplicationStopHandler> _stopHandlers;
    private bool _isClosed;

    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceLifetimeObserver"/> class.
    /// </summary>
    public ServiceLifetimeObserver(ILoggerFactory loggerFactory, IHostApplicationLifetime hostApplicationLifetime, IEnumerable<IHealthMonitor> monitors)
    {
        _logger = LoggerFactoryHelper.GetLogger(loggerFactory);
        // The observer adds itself to the injected monitors, so it gets a stop handler too; ToList
        // builds all handlers once, here.
        _stopHandlers = monitors.Concat(new IHealthMonitor[] { this }).Select(monitor => CreateStopHandler(monitor, hostApplicationLifetime)).ToList();
    }

    /// <summary>
    /// How often each monitor runs once the server has started.
    /// </summary>
    private static readonly TimeSpan CheckInterval = TimeSpan.FromMinutes(1);

    private ApplicationStopHandler CreateStopHandler(IHealthMonitor monitor, IHostApplicationLifetime hostApplicationLifetime)
    {
        return new ApplicationStopHandler(monitor, _logger, hostApplicationLifetime);
    }

    /// <summary>
    /// Puts the monitors back in their first state: none runs until they are activated.
    /// </summary>
    public void Initialize()
    {
        foreach (var handler in _stopHandlers)
        {
            handler.ChangeInterval(Timeout.InfiniteTimeSpan);
        }
    }

    /// <summary>
    /// Starts the monitors once the server has started; they run until the host stops.
    /// </summary>
    public void Activate()
    {
        foreach (var handler in _stopHandlers)
        {
            handler.ChangeInterval(CheckInterval);
        }
    }

    /// <summary>
    /// Parks every monitor once the host is stopping, so none starts a check during shutdown.
    /// </summary>
    public Task CheckAsync(CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested && !_isClosed)
        {
            _isClosed = true;
            foreach (var handler in _stopHandlers)
            {
                handler.ChangeInterval(Timeout.InfiniteTimeSpan);
            }
        }
        return Task.CompletedTask;
    }
}
