/*
 * ConnectionDefaults presets port 3306 and the MySql connection type. ServiceHealthMonitor sends
 * an online heartbeat through a serialized task runner, both on each health check and whenever the
 * connection notifier reports a change. The heartbeat goes out only while the settings writer
 * reports Healthy. The notifier's validation is cleared after the request completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using PowerServer.Shared;

internal sealed class ConnectionDefaults : ConnectionBase
{
    public ConnectionDefaults()
    {
        this.connectionConfiguration.Port = 3306;
        this.connectionConfiguration.ConnectionType = RalmeLia.Data.DatabaseType.MySql;
    }
}

/// <summary>
/// Represents the health monitor that is used to check the health status of the server.
/// </summary>
[Injection(typeof(IHealthMonitor))]
internal sealed partial class ServiceHealthMonitor : IHealthMonitor
{
    private readonly ISettingsWriter _settingsWriter;
    private readonly ConnectivityClient _connectivityClient;
    private readonly SerializedTaskRunner _taskRunner;
    private readonly ConnectionNotifier _connectionNotifier;

    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceHealthMonitor"/> class.
    /// </summary>
    public ServiceHealthMonitor(ISettingsWriter settingsWriter, ConnectivityClient connectivityClient, ILoggerFactory loggerFactory, ConnectionNotifier connectionNotifier, IHostApplicationLifetime hostApplicationLifetime)
    {
        _settingsWriter = settingsWriter;
        _connectivityClient = connectivityClient;
        // The heartbeat gets the host's stopping token, captured here, not the token passed to
        // CheckAsync.
        _taskRunner = new SerializedTaskRunner(() => SendHeartbeat(hostApplicationLifetime.ApplicationStopping), LoggerFactoryHelper.GetLogger(loggerFactory));
        _connectionNotifier = connectionNotifier;
        _connectionNotifier.OnChange(OptionsChanged);
    }

    private async Task SendHeartbeat(CancellationToken cancellationToken)
    {
        if (_settingsWriter.GetHealthStatus() == HealthStatus.Healthy)
        {
            // The notifier must also be a SessionTimeoutService, because the cast after this await
            // throws otherwise. The cast runs only when the request does not throw.
            await _connectivityClient.SendOnlineHeartbeatRequestAsync(cancellationToken);
            ((SessionTimeoutService)_connectionNotifier).ClearValidation();
        }
    }

    public Task CheckAsync(CancellationToken cancellationToken) => _taskRunner.RunAsync();

    /// <summary>
    /// A change of the connection options sends a heartbeat at once.
    /// </summary>
    private void OptionsChanged(bool changed)
    {
        if (changed)
        {
            // The task is discarded, so the change callback does not wait for the heartbeat.
            _ = _taskRunner.RunAsync();
        }
    }
}
