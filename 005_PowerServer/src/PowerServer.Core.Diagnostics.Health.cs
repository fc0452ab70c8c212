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
}
