/*
 * Tracks connection failures reported by the connection notifier and refreshes session counts in
 * the settings. The callback adds one per reported failure and resets to 0 on success. Once more
 * than three failures build up and no clearing is underway, it resets the count and awaits
 * ClearServerConnectionAsync. CheckAsync runs only while the stored health status is Healthy.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using PowerServer.Shared;

[Injection(typeof(IHealthMonitor))]
internal sealed partial class ServerHealthMonitor : IHealthMonitor
{
    private readonly IHostApplicationLifetime _hostApplicationLifetime;
    private readonly ILogger _logger;
    private readonly ConnectivityClient _connectivityClient;
    private readonly ISettingsWriter _settingsWriter;
    private readonly ConnectionNotifier _connectionNotifier;

    private volatile int _connectionCounter;
    private volatile bool _connectionProcessing;

    public ServerHealthMonitor(ILoggerFactory loggerFactory, ConnectivityClient connectivityClient, ISettingsWriter settingsWriter, ConnectionNotifier connectionNotifier, IHostApplicationLifetime hostApplicationLifetime)
    {
        _connectivityClient = connectivityClient;
        _settingsWriter = settingsWriter;
        _hostApplicationLifetime = hostApplicationLifetime;
        _logger = LoggerFactoryHelper.CreateLogger(loggerFactory);
        _connectionNotifier = connectionNotifier;

        _connectionNotifier.HealthStatusChanged(async incrementFailures => {
          if (incrementFailures) {
            Interlocked.Increment(ref _connectionCounter);
          } else {
            Interlocked.Exchange(ref _connectionCounter, 0);
          }

          // Example: failures 1, 2 and 3 do nothing; the fourth triggers clearing, and a success
          // in between restarts the count from 0.
          if (_connectionCounter > 3 && !_connectionProcessing) {
            try {
              _connectionProcessing = true;
              // Reset before clearing starts, so failures reported during it count toward the next
              // round.
              Interlocked.Exchange(ref _connectionCounter, 0);
              await ClearServerConnectionAsync(_hostApplicationLifetime.ApplicationStopping);
            } catch(Exception ex) {
              // Errors are logged at trace level and swallowed; the finally block releases the
              // flag either way.
              _logger.LogTrace(ex, ex.Message);
            } finally {
              _connectionProcessing = false;
            }
          }
        });
    }

	public async Task CheckAsync(CancellationToken stoppingToken = default) {
		if (_settingsWriter.GetHealthStatus() == HealthStatus.Healthy) {
			var connStatus = await _connectivityClient.UpdateSessionInformationAsync(stoppingToken);
			// When no session information comes back, the stored counts stay as they were.
			if (connStatus.HasValue) {
				_settingsWriter.Set((long)connStatus.ActiveConnections);
				_settingsWriter.Adjust((long)connStatus.Access);
			}
		}
	}
}
