using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

internal sealed partial class ErrorReportMailer
{
    public void NotifyStarted() => logger.LogInformation(Messages.MonitoringStarted());

    /// <summary>
    /// Kind and report go to the log as structured fields at warning level.
    /// </summary>
    private void LogReport(RequestKind kind, string report) => logger.LogWarning("{Kind}: {Report}", kind, report);

    /// <summary>
    /// Mails the report to the recipients the email options name; with no server or no recipient
    /// nothing is sent.
    /// </summary>
    private async Task SendEmailAsync(RequestKind kind, string subject, string body, CancellationToken cancellationToken)
    {
        var options = powerServer.CurrentValue.EmailOptions;
        if (string.IsNullOrWhiteSpace(options.SmtpServerAddress) || options.Recipients.Length == 0)
        {
            return;
        }
        using var client = new SmtpClient(options.SmtpServerAddress, options.SmtpServerPort) { EnableSsl = options.SmtpServerSsl };
        // Without a sender account, no credentials are set on the client.
        if (!string.IsNullOrWhiteSpace(options.SenderAccount))
        {
            client.Credentials = new NetworkCredential(options.SenderAccount, options.SenderPassword);
        }
        using var message = new MailMessage { From = new MailAddress(options.SenderAddress, options.SenderDisplayName), Subject = subject, Body = body };
        // Blank recipient entries are skipped rather than rejected.
        foreach (var recipient in options.Recipients.Where(r => !string.IsNullOrWhiteSpace(r)))
        {
            message.To.Add(recipient);
        }
        try
        {
            await client.SendMailAsync(message, cancellationToken);
        }
        catch (Exception ex) when (ex is SmtpException or InvalidOperationException or FormatException)
        {
            logger.LogWarning(ex, "{Kind}: {Message}", kind, ex.Message);
        }
    }

    /// <summary>
    /// Hands the report to the licence server's error log.
    /// </summary>
    private Task BroadcastExceptionAsync(RequestKind kind, string report, CancellationToken cancellationToken)
    {
        // Every report is filed as ClientValidation, with the request kind as its prefix.
        return connectivityClient.SendCreateErrorLogRequestAsync(ValidationExceptionType.ClientValidation, $"{kind}: {report}", cancellationToken);
    }
}
