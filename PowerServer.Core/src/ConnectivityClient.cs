using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;

/// <summary>
/// The licence server as the server sees it; LicenseServerClient talks to it over HTTP.
/// </summary>
internal interface ConnectivityClient
{
    /// <summary>
    /// The one member that takes no cancellation token.
    /// </summary>
    Task<ValueHolder<HealthStatus>> GetLicenseServerStatusAsync(string path);

    Task<ValueHolder<HealthStatus>> ValidateSystemIdentityServerAsync(string url, CancellationToken cancellationToken = default);

    Task<SessionHolder> ProbeEndpointAsync(string url, CancellationToken cancellationToken = default);

    Task<ServiceInitializer> GetLicenseInformationAsync(CancellationToken cancellationToken = default);

    Task<SessionCountResult> UpdateSessionInformationAsync(CancellationToken cancellationToken = default);

    Task SendInstanceDetailsAsync(CancellationToken cancellationToken = default);

    Task SendOnlineHeartbeatRequestAsync(CancellationToken cancellationToken = default);

    Task ReportSessionNumberAsync(int sessionNumber, CancellationToken cancellationToken = default);

    /// <summary>
    /// The message is nullable, so an error log can be requested with the validation type alone.
    /// </summary>
    Task SendCreateErrorLogRequestAsync(ValidationExceptionType validationExceptionType, string? exceptionMessage, CancellationToken cancellationToken = default);
}
