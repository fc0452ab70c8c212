using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Sends the server's notices (licence, health, errors) out; ErrorReportMailer implements it.
/// </summary>
internal interface ApiClient
{
    Task SendNoticeAsync(LicenseNotice notice, CancellationToken cancellationToken, bool sendCopy);

    void NotifyStarted();
}
