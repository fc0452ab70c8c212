/// <summary>
/// Sends the server's notices (licence, health, errors) out; ErrorReportMailer implements it.
/// </summary>
internal interface ApiClient
{
}
