using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

internal sealed partial class LicenseServerClient
{
    /// <summary>
    /// The address of a request to the licence server: the path under the server's base address.
    /// A server address that is no absolute URL stays relative, under the HttpClient's base address.
    /// </summary>
    private static Uri GetServerRequestUrl(string serverAddress, string path)
    {
        return new Uri(serverAddress.TrimEnd('/') + "/" + path.TrimStart('/'), UriKind.RelativeOrAbsolute);
    }

    /// <summary>
    /// Reports a failed check to the licence server's error log; a report that fails is dropped.
    /// </summary>
    private void SendHealthCheckException(IDictionary<string, string> data)
    {
        _ = SendCreateErrorLogRequestAsync(ValidationExceptionType.ClientValidation, JsonSerializer.Serialize(data))
            .ContinueWith(task => _ = task.Exception, TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// Keeps the licence and its settings the licence server sent.
    /// </summary>
    private void SetLicense(LicenseInfo2 license, RuntimeSettings settings)
    {
        _pbsParameters.Set(license);
        _pbsParameters.Set(settings);
    }
}

/// <summary>
/// An error reported to the licence server's error log.
/// </summary>
internal sealed class ExceptionReport
{
    public string LicenseKey { get; set; } = string.Empty;

    public string InstanceKey { get; set; } = string.Empty;

    public ValidationExceptionType ExceptionType { get; set; }

    public string? ExceptionMessage { get; set; }
}
