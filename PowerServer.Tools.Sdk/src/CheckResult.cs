namespace PowerServer.Tools.Sdk;

/// <summary>
/// What IDbConnectorVerification.Check found: whether the connector can be used, and when its
/// driver is missing, where to get it.
/// </summary>
public class CheckResult
{
    public bool Available { get; set; }

    public string? Message { get; set; }

    public string? FileName { get; set; }

    public string? FolderName { get; set; }

    public string? Platform { get; set; }

    public string? Version { get; set; }

    public string? LicenseUrl { get; set; }

    public string? DownloadUrl { get; set; }
}
