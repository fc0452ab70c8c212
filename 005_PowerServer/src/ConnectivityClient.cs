/// <summary>
/// The licence server as the server sees it; LicenseServerClient talks to it over HTTP.
/// </summary>
internal interface ConnectivityClient
{
}
