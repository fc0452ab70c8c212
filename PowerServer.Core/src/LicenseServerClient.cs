/*
 * Talks to a license server over HTTP: it checks server health, gets and caches an OAuth
 * client-credentials access token, reports instance details, session counts, heartbeats and error
 * logs, and fetches license information. Most operations call ValidationServerTokenAsync first.
 * That method runs identity-server discovery, which stores the token endpoint, then requests a
 * token from that endpoint and sets it as the bearer header on the shared HttpClient before any
 * license-server POST. The endpoint, token and expiry live in static fields, so every instance of
 * the class reads and renews one cache. Failures are wrapped in a LicenseNotice inside the
 * returned result holder, and the notice's context data is passed to SendHealthCheckException.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Options;
using System.Net.Http.Json;
using System.Text.Json;

using IdentityModel.Client;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(ConnectivityClient))]
internal sealed partial class LicenseServerClient : ConnectivityClient
{
    /// <summary>
    /// Carries the bearer header set in ValidationServerTokenAsync, so requests from other methods
    /// go out with the same header.
    /// </summary>
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Source of the license key, instance key, app secret and license-server options read by every
    /// request builder here.
    /// </summary>
    private readonly ISettingsWriter _pbsParameters;
    private readonly IPowerServerHostingService _powerServerHostingService;
    private readonly IOptionsMonitor<PowerServerOptions> _powerServerOptions;
    private readonly IOptionsMonitor<ServerOptions> _serverOptions;
    private readonly ILicenseStore _licenseStore;

    public LicenseServerClient(HttpClient httpClient, ISettingsWriter pbsParameters, IPowerServerHostingService powerServerHostingService, IOptionsMonitor<PowerServerOptions> powerServerOptions, IOptionsMonitor<ServerOptions> serverOptions, ILicenseStore licenseStore)
    {
        _pbsParameters = pbsParameters;
        _powerServerOptions = powerServerOptions;
        _serverOptions = serverOptions;
        _powerServerHostingService = powerServerHostingService;
        _httpClient = httpClient;
        _licenseStore = licenseStore;
    }

    /// <summary>
    /// Static cache of the last access token, shared by all instances; it is empty until the first
    /// successful token request.
    /// </summary>
    private static string LicenseServerAccessToken = string.Empty;
    /// <summary>
    /// Static token-endpoint address; only a successful discovery in
    /// ValidateSystemIdentityServerAsync sets it, and the token request reads it.
    /// </summary>
    private static string LicenseServerToken = string.Empty;
    /// <summary>
    /// Starts at the type's initialization time, so the first check in ValidationServerTokenAsync
    /// already counts as expired and triggers a token fetch.
    /// </summary>
    private static DateTime LicenseServerTokenExpiresAt = DateTime.UtcNow;

    /// <summary>
    /// Asks the server for its health as plain text and maps it to HealthStatus. Any failure
    /// returns Unhealthy with SetSucceeded(false) and an attached notice, so callers must check
    /// IsSucceeded and not just the value.
    /// </summary>
    public async Task<ValueHolder<HealthStatus>> GetLicenseServerStatusAsync(string path)
    {
        // The notice is built before the request so that each failure path below shares the same
        // title and context data.
        var unhealthyResult = new LicenseNotice(RequestKind.Unhealthy);
        unhealthyResult.SetTitle(Messages.HealthCheckTitle());
        // The path argument fills the position that the other methods fill with the configured
        // server address.
        var requestUri = GetServerRequestUrl(path, StringResolver.Resolve(-1034309873));
        unhealthyResult.ContextData()[Messages.OperationKey()] = Messages.GetHealthStatusOperation();
        unhealthyResult.ContextData()[Messages.RequestUrlKey()] = requestUri.ToString();
        try
        {
            // GetStringAsync throws on a non-success status, so HTTP errors reach the catch block
            // below along with transport failures.
            var temp = await _httpClient.GetStringAsync(requestUri);
            // Uses the case-sensitive TryParse overload, so a body of "Healthy" parses but
            // "healthy" falls through to the invalid-format message.
            if (Enum.TryParse<HealthStatus>(temp, out var status))
            {
                return new ValueHolder<HealthStatus>(status);
            }
            unhealthyResult.SetMessage(string.Format(Messages.InvalidHealthStatusFormat(), temp));
        }
        catch (Exception ex)
        {
            unhealthyResult.Exception = ex;
            unhealthyResult.SetMessage(string.Format(Messages.HealthCheckErrorFormat(), ex.Message));
        }
        // Runs for both the unparseable-body path and the exception path; only a successful parse
        // skips it.
        SendHealthCheckException(unhealthyResult.ContextData());
        var result = new ValueHolder<HealthStatus>(HealthStatus.Unhealthy);
        result.SetSucceeded(false);
        result.AddError(unhealthyResult);
        return result;
    }

    /// <summary>
    /// Posts an error report without first calling ValidationServerTokenAsync, so it sends whatever
    /// bearer header the shared HttpClient already carries. Exceptions from the POST go to the
    /// caller, and the response status is not checked.
    /// </summary>
    public async Task SendCreateErrorLogRequestAsync(ValidationExceptionType validationExceptionType, string? exceptionMessage, CancellationToken cancellationToken = default)
    {
        // With no license key, the report cannot identify the instance by key, so the message is
        // replaced by a JSON object that also holds the configured license code, Owner() and
        // Description().
        if (string.IsNullOrWhiteSpace(_pbsParameters.LicenseKey()) == true)
        {
            exceptionMessage = System.Text.Json.JsonSerializer.Serialize(new
            {
                LicenseCode = _powerServerOptions.CurrentValue.LicenseCode,
                Message = exceptionMessage,
                MachineName = _pbsParameters.Owner(),
                OSVersion = _pbsParameters.Description(),
            });
        }
        var createErrorLogRequest = new ExceptionReport
        {
            LicenseKey = _pbsParameters.LicenseKey(),
            InstanceKey = _pbsParameters.InstanceKey(),
            ExceptionType = validationExceptionType,
            ExceptionMessage = exceptionMessage,
        };
        // Falls back to a fixed name when no license-server address is configured; a configured
        // non-blank address always takes precedence.
        var licenseServerAddress = HealthStatusReporter.PrimaryKeyName;
        if (string.IsNullOrWhiteSpace(_pbsParameters.LicenseOptions().ServerAddress()) == false)
        {
            licenseServerAddress = _pbsParameters.LicenseOptions().ServerAddress();
        }
        var requestUri = GetServerRequestUrl(licenseServerAddress, "/v3/HealthCheck/CreateErrorLog");
        await _httpClient.PostAsJsonAsync(requestUri, createErrorLogRequest, cancellationToken);
    }

    /// <summary>
    /// Reports the session count only when a token can be obtained; a token failure returns
    /// silently with nothing sent and no error surfaced.
    /// </summary>
    public async Task ReportSessionNumberAsync(int sessionNumber, CancellationToken cancellationToken = default)
    {
        var sessionRequest = new LicenseRequest2();
        sessionRequest.LicenseKey = _pbsParameters.LicenseKey();
        sessionRequest.InstanceKey = _pbsParameters.InstanceKey();
        sessionRequest.SessionNumber = sessionNumber;

        var validationServerTokenResult = await ValidationServerTokenAsync(cancellationToken);
        if (validationServerTokenResult.IsSucceeded() == false)
        {
            return;
        }
        var requestUri = GetServerRequestUrl(_pbsParameters.LicenseOptions().ServerAddress(), StringResolver.Resolve(-1034309842));
        await _httpClient.PostAsJsonAsync(requestUri, sessionRequest, cancellationToken);
    }

    /// <summary>
    /// Any HTTP response, including 4xx or 5xx, counts as success, because GetAsync does not throw
    /// on error status codes. Only transport failures, timeouts or cancellation reach the catch
    /// block.
    /// </summary>
    public async Task<SessionHolder> ProbeEndpointAsync(string url, CancellationToken cancellationToken = default)
    {
        try
        {
            await _httpClient.GetAsync(url, cancellationToken);
            var succeededResult = new SessionHolder();
            succeededResult.SetSucceeded(true);
            return succeededResult;
        }
        catch (Exception ex)
        {
            // Uses the ConnectionFailed kind instead of Unhealthy, so callers can tell an
            // unreachable endpoint apart from an unhealthy response.
            var unhealthyResult = new LicenseNotice(RequestKind.ConnectionFailed);
            unhealthyResult.SetTitle(Messages.ConnectionFailedTitle());
            unhealthyResult.SetMessage(string.Format(Messages.ConnectionFailedFormat(), ex.Message));
            unhealthyResult.Exception = ex;
            SendHealthCheckException(unhealthyResult.ContextData());
            var failedResult = new SessionHolder();
            failedResult.SetSucceeded(false);
            failedResult.AddError(unhealthyResult);
            return failedResult;
        }
    }

    /// <summary>
    /// Builds its payload only after a token is obtained; if token validation fails, it returns
    /// quietly without reporting.
    /// </summary>
    public async Task SendInstanceDetailsAsync(CancellationToken cancellationToken = default)
    {
        var validationServerTokenResult = await ValidationServerTokenAsync(cancellationToken);
        if (validationServerTokenResult.IsSucceeded() == false)
        {
            return;
        }
        var listenPorts = _powerServerHostingService.GetListenAddresses().Select(address => new Uri(address).Port);
        var projectRequest = new ServerInstanceInfo
        {
            LicenseKey = _pbsParameters.LicenseKey(),
            SdkVersion = _pbsParameters.Region(),
            InstanceKey = _pbsParameters.InstanceKey(),
            InstanceName = _pbsParameters.InstanceName(),
            InstanceListenPorts = string.Join(",", listenPorts),
            InstanceEnvironment = _pbsParameters.LicenseOptions().InstanceEnvironment(),
            Build = _serverOptions.CurrentValue.VersionInfo.Build,
            Version = _serverOptions.CurrentValue.VersionInfo.Version,
            Revision = _serverOptions.CurrentValue.VersionInfo.Revision,
        };
        var requestUri = GetServerRequestUrl(_pbsParameters.LicenseOptions().ServerAddress(), "/v3/HealthCheck");
        await _httpClient.PostAsJsonAsync(requestUri, projectRequest, cancellationToken);
    }

    /// <summary>
    /// Runs discovery against the given identity-server URL. Success has the side effect of storing
    /// the token endpoint in the static LicenseServerToken field, which the token request in
    /// ValidationServerTokenAsync depends on.
    /// </summary>
    public async Task<ValueHolder<HealthStatus>> ValidateSystemIdentityServerAsync(string url, CancellationToken cancellationToken = default)
    {
        var response = await _httpClient.GetDiscoveryDocumentAsync(url, cancellationToken);
        if (response.IsError == false)
        {
            LicenseServerToken = response.TokenEndpoint!;
            return new ValueHolder<HealthStatus>(HealthStatus.Healthy);
        }
        else
        {
            var unhealthyResult = new LicenseNotice(RequestKind.Unhealthy);
            unhealthyResult.SetTitle(Messages.HealthCheckTitle());
            unhealthyResult.SetMessage(string.Format(Messages.InvalidIdentityServerFormat(), response.Error));
            unhealthyResult.Exception = response.Exception;
            unhealthyResult.ContextData()[Messages.OperationKey()] = Messages.DiscoveryOperation();
            unhealthyResult.ContextData()[Messages.RequestUrlKey()] = url;
            // The null-forgiving operators assume discovery fills Error and HttpErrorReason
            // whenever IsError is true.
            unhealthyResult.ContextData()[Messages.ErrorTypeKey()] = response.Error!;
            unhealthyResult.ContextData()[Messages.ErrorReasonKey()] = response.HttpErrorReason!;
            SendHealthCheckException(unhealthyResult.ContextData());
            var result = new ValueHolder<HealthStatus>(HealthStatus.Unhealthy);
            result.SetSucceeded(false);
            result.AddError(unhealthyResult);
            return result;
        }
    }

    /// <summary>
    /// Returns success at once when the cached token is non-blank and not expired. Otherwise it
    /// rediscovers the token endpoint and requests a new token. Either way, a success sets the
    /// cached token as the bearer header on the shared HttpClient before returning.
    /// </summary>
    public async Task<SessionHolder> ValidationServerTokenAsync(CancellationToken cancellationToken = default)
    {
        // Both conditions renew the token; either a past expiry or an empty token is enough.
        if (DateTime.UtcNow >= LicenseServerTokenExpiresAt || string.IsNullOrWhiteSpace(LicenseServerAccessToken))
        {
            // Must run before building the token request, because discovery is what refreshes
            // LicenseServerToken, the Address used just below.
            var getHealthStatusResult = await ValidateSystemIdentityServerAsync(_pbsParameters.LicenseOptions().IdentityServerAddress(), cancellationToken);
            if (getHealthStatusResult.IsSucceeded() == false)
            {
                // A ValueHolder<HealthStatus> is returned as a SessionHolder here, so the
                // discovery failure and its notice pass straight through to the caller.
                return getHealthStatusResult;
            }

            // The client-credentials pair is the license key and app secret from settings, with a
            // fixed "read" scope.
            var obj = new ClientCredentialsTokenRequest
            {
                Address = LicenseServerToken,
                ClientId = _pbsParameters.LicenseKey(),
                ClientSecret = _pbsParameters.AppSecret(),
                Scope = "read",
            };
            var response = await _httpClient.RequestClientCredentialsTokenAsync(obj, cancellationToken);
            // 验证成功保存结果到缓存
            if (response?.IsError == false)
            {
                var licenseServerTokenResponse = response;
                LicenseServerAccessToken = licenseServerTokenResponse.AccessToken!;
                // Expiry is moved 10 seconds earlier than the server's lifetime so that a token is
                // renewed before it can lapse mid-request. For example, ExpiresIn 3600 keeps the
                // token cached for 3590 seconds.
                LicenseServerTokenExpiresAt = DateTime.UtcNow.AddSeconds(licenseServerTokenResponse.ExpiresIn - 10);
            }
            else if (response!.ErrorType == ResponseErrorType.Protocol)
            {
                // A protocol error means the token endpoint answered but refused the request, such
                // as bad credentials. It is reported as InvalidException with a fixed message
                // rather than the server's text.
                var currentUnhandleError = new LicenseNotice(RequestKind.InvalidException);
                currentUnhandleError.SetTitle(Messages.TokenValidationTitle());
                currentUnhandleError.SetMessage(Messages.TokenValidationFailedMessage());
                currentUnhandleError.Exception = response.Exception;
                currentUnhandleError.ContextData()[Messages.StageKey()] = Messages.TokenStage();
                currentUnhandleError.ContextData()[Messages.TokenAddressKey()] = LicenseServerToken;
                currentUnhandleError.ContextData()[Messages.ErrorTypeKey()] = response.Error!;
                currentUnhandleError.ContextData()[Messages.ErrorReasonKey()] = response.HttpErrorReason!;
                var failedResult = new SessionHolder();
                failedResult.SetSucceeded(false);
                failedResult.AddError(currentUnhandleError);
                return failedResult;
            }
            else
            {
                // Covers the remaining error types, such as HTTP or exception failures; the raw
                // Error string becomes the message and no title is set.
                var exception = response.Exception;
                var currentUnhandleError = new LicenseNotice(RequestKind.UnknownError)
                    {
                        Exception = exception,
                    };
                currentUnhandleError.SetMessage(response.Error!);
                currentUnhandleError.ContextData()[Messages.StageKey()] = Messages.TokenStage();
                currentUnhandleError.ContextData()[Messages.TokenAddressKey()] = LicenseServerToken;
                currentUnhandleError.ContextData()[Messages.ErrorReasonKey()] = response.HttpErrorReason!;
                var failedResult = new SessionHolder();
                failedResult.SetSucceeded(false);
                failedResult.AddError(currentUnhandleError);
                return failedResult;
            }
        }
        // 每次都更新令牌
        _httpClient.SetBearerToken(LicenseServerAccessToken);
        var result = new SessionHolder();
        result.SetSucceeded(true);
        return result;
    }

    /// <summary>
    /// Pushes the heartbeat interval with the instance identity and returns the totals the server
    /// reports. Token failure returns that error without sending anything.
    /// </summary>
    public async Task<SessionCountResult> UpdateSessionInformationAsync(CancellationToken cancellationToken = default)
    {
        var getLicenseServerStatusResult = await ValidationServerTokenAsync(cancellationToken);
        if (getLicenseServerStatusResult.IsSucceeded() == false)
        {
            // The token error is forwarded as it is, without SendHealthCheckException being called
            // for it here.
            return new SessionCountResult(getLicenseServerStatusResult.GetError());
        }
        var updateLicenseSessionRequest = new ActivationSettings();
        updateLicenseSessionRequest.LicenseKey = _pbsParameters.LicenseKey();
        updateLicenseSessionRequest.InstanceKey = _pbsParameters.InstanceKey();
        updateLicenseSessionRequest.HeartbeatIntervalSecond = _pbsParameters.LicenseOptions().HeartbeatIntervalSecond;
        var unhealthyResult = new LicenseNotice(RequestKind.Unhealthy);
        unhealthyResult.SetTitle(Messages.HealthCheckTitle());
        unhealthyResult.ContextData()[Messages.OperationKey()] = Messages.UpdateSessionOperation();
        try
        {
            var requestUri = GetServerRequestUrl(_pbsParameters.LicenseOptions().ServerAddress(), "/v3/HealthCheck/UpdateSessionInformation");
            var updateLicenseSessionResponse = await _httpClient.PostAsJsonAsync(requestUri, updateLicenseSessionRequest, cancellationToken);
            // PostAsJsonAsync does not throw on error statuses, so the status code is checked
            // explicitly and becomes the message.
            if (updateLicenseSessionResponse.IsSuccessStatusCode == false)
            {
                unhealthyResult.SetMessage(string.Format(Messages.UpdateSessionFailedFormat(), updateLicenseSessionResponse.StatusCode));
            }
            else
            {
                // A null JSON body would throw on the dereference just below; that exception is
                // caught and reported like any transport failure.
                var updateLicenseSessionResult = await updateLicenseSessionResponse.Content.ReadFromJsonAsync<SessionCounters>();
                if (updateLicenseSessionResult!.Succeeded == true)
                {
                    return new SessionCountResult(updateLicenseSessionResult.TotalSessionNumber, updateLicenseSessionResult.TotalInstanceNumber);
                }
                else
                {
                    unhealthyResult.SetMessage(string.Format(Messages.UpdateSessionFailedFormat(), updateLicenseSessionResult.ErrorMessage));
                }
            }
        }
        catch (Exception ex)
        {
            unhealthyResult.Exception = ex;
            unhealthyResult.SetMessage(string.Format(Messages.UpdateSessionFailedFormat(), ex.Message));
        }
        // Reached by every failure path after the token check: bad status, Succeeded false, or an
        // exception.
        SendHealthCheckException(unhealthyResult.ContextData());
        return new SessionCountResult(unhealthyResult);
    }

    /// <summary>
    /// The request object is built before the token check but is discarded without being sent if
    /// validation fails.
    /// </summary>
    public async Task SendOnlineHeartbeatRequestAsync(CancellationToken cancellationToken = default)
    {
        var updateLicenseSessionRequest = new LicenseInfo3();
        updateLicenseSessionRequest.LicenseKey = _pbsParameters.LicenseKey();
        updateLicenseSessionRequest.InstanceKey = _pbsParameters.InstanceKey();

        var validationServerTokenResult = await ValidationServerTokenAsync(cancellationToken);
        if (validationServerTokenResult.IsSucceeded() == false)
        {
            return;
        }
        var requestUri = GetServerRequestUrl(_pbsParameters.LicenseOptions().ServerAddress(), "/v3/HealthCheck/OnlineHeartbeat");
        await _httpClient.PostAsJsonAsync(requestUri, updateLicenseSessionRequest, cancellationToken);
    }

    /// <summary>
    /// Fetches the license and its configuration for the configured key. On success it passes them
    /// to SetLicense before returning them, so the stored license and the returned one come from
    /// the same response.
    /// </summary>
    public async Task<ServiceInitializer> GetLicenseInformationAsync(CancellationToken cancellationToken = default)
    {
        var getLicenseServerStatusResult = await ValidationServerTokenAsync(cancellationToken);
        if (getLicenseServerStatusResult.IsSucceeded() == false)
        {
            // Token failures return early, so no license is stored and the previously set license,
            // if any, stays in place.
            return new ServiceInitializer(getLicenseServerStatusResult.GetError());
        }
        var projectRequest = new LicenseSettings { LicenseKey = _pbsParameters.LicenseKey() };
        var unhealthyResult = new LicenseNotice(RequestKind.Unhealthy);
        unhealthyResult.SetTitle(Messages.HealthCheckTitle());
        unhealthyResult.ContextData()[Messages.OperationKey()] = Messages.GetLicenseOperation();
        try
        {
            var requestUri = GetServerRequestUrl(_pbsParameters.LicenseOptions().ServerAddress(), "/v3/LicenseConfiguration/GetLicenseInformation");
            var response = await _httpClient.PostAsJsonAsync(requestUri, projectRequest, cancellationToken);
            if (response.IsSuccessStatusCode == true)
            {
                var authorizationResult = await response.Content.ReadFromJsonAsync<LicenseStatus2>();
                // Both conditions must hold. A response with Succeeded true but ErrorCode 300 is
                // still treated as a failure and reports the server's ErrorMessage.
                if (authorizationResult!.Succeeded == true && authorizationResult.ErrorCode != 300)
                {
                    SetLicense(authorizationResult.License, authorizationResult.LicenseConfiguration);
                    return new ServiceInitializer(authorizationResult.License, authorizationResult.LicenseConfiguration);
                }
                else
                {
                    unhealthyResult.SetMessage(string.Format(Messages.GetLicenseFailedFormat(), authorizationResult.ErrorMessage));
                }
            }
            else
            {
                unhealthyResult.SetMessage(string.Format(Messages.GetLicenseFailedFormat(), response.StatusCode));
            }
        }
        catch (Exception ex)
        {
            unhealthyResult.Exception = ex;
            unhealthyResult.SetMessage(string.Format(Messages.GetLicenseFailedFormat(), ex.Message));
        }
        // Shared by all three failure paths: a non-success status, a rejected result and a thrown
        // exception.
        SendHealthCheckException(unhealthyResult.ContextData());
        return new ServiceInitializer(unhealthyResult);
    }
}
