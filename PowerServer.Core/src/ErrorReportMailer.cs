/*
 * Builds a plain-text error report from a LicenseNotice and the instance settings, logs it and
 * sends it on, and separately forwards license validation input. SendNoticeAsync writes the report
 * in a fixed order: instance, time and host, then arguments and command, then request headers,
 * then the chain of inner exceptions, and finally region and start time. The same text goes to
 * LogReport, to SendEmailAsync only when sendCopy is set, and always to BroadcastExceptionAsync.
 * ValidateLicenseAsync skips unset states and site licenses, and no failure of its connectivity
 * call reaches the caller.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(ApiClient))]
internal sealed partial class ErrorReportMailer : ApiClient
{
  private readonly ILogger logger;
  private readonly ConnectivityClient connectivityClient;
  private readonly ISettingsWriter settings;
  private readonly IOptionsMonitor<PowerServerOptions> powerServer;

  public ErrorReportMailer(ConnectivityClient connectivityClient, ISettingsWriter settings
    , ILoggerFactory loggerFactory, IOptionsMonitor<PowerServerOptions> powerServer)
  {
    this.connectivityClient = connectivityClient;
    this.settings = settings;
    this.powerServer = powerServer;
    this.logger = LoggerFactoryHelper.CreateLogger(loggerFactory);
  }

  public async Task SendNoticeAsync(LicenseNotice errorReport, CancellationToken cancellationToken, bool sendCopy)
  {
    // A cancelled operation yields no report, no log entry and no mail.
    if (errorReport.ExecuteException is OperationCanceledException)
      return;

    var exceptionText = new System.Text.StringBuilder();
    // The instance line is left out when the name is null, empty or whitespace.
    if (!string.IsNullOrWhiteSpace(settings.GetInstanceName()))
    {
      exceptionText.AppendLine(Messages.InstanceLabel() + $": " + settings.GetInstanceName());
    }
    exceptionText.AppendLine(Messages.TimeLabel() + $": " + $"{DateTime.Now}");
    exceptionText.AppendLine(Messages.HostLabel() + $": " + settings.GetHostName());

    exceptionText.AppendLine($"");
    exceptionText.AppendLine(Messages.ArgumentsLabel() + $": " + errorReport.OperationArguments());
    exceptionText.AppendLine(Messages.CommandLabel() + $": " + errorReport.CommandText());
    exceptionText.AppendLine();

    foreach (var header in errorReport.OperationHeaders())
    {
      exceptionText.AppendLine($"{header.Key}" + " : " + $"{header.Value}");
    }

    if (errorReport.OperationHeaders().Any())
    {
      exceptionText.AppendLine();
    }

    // The chain starts at the inner exception, so the outer exception's own message is not listed.
    // Each deeper level is indented two more spaces: level 1 gets 2 spaces and level 3 gets 6.
    if (errorReport.ExecuteException?.InnerException is Exception ex)
    {
      int level = 1;
      exceptionText.AppendLine(Messages.ServerErrorHeader());
      while (ex is not null)
      {
        var padding = String.Empty.PadRight(level * 2);
        exceptionText.AppendLine($"{padding}" + ex.Message);
        level++;
        ex = ex.InnerException!;
      }
      exceptionText.AppendLine();
    }

    exceptionText.AppendLine(Messages.RegionLabel() + $": " + settings.Region());
    // The format tt hh gives a 12-hour clock with an AM/PM designator.
    exceptionText.AppendLine(Messages.StartTimeLabel() + $": " + $"{settings.GetStartTime():yyyy-MM-dd tt hh:mm:ss.fff}");

    var stdin = exceptionText.ToString();
    LogReport(errorReport.Kind(), stdin);

    var subject = Messages.SubjectPrefix() + $": " + errorReport.OperationArguments();

    // The email goes out before the broadcast, and both receive the same kind and text.
    if (sendCopy)
    {
      await SendEmailAsync(errorReport.Kind(), subject, stdin, cancellationToken);
    }

    await BroadcastExceptionAsync(errorReport.Kind(), stdin, cancellationToken);
  }

  public async Task ValidateLicenseAsync(RequestKind license, string validationInput, CancellationToken cancellationToken)
  {
    // No request is made for a default kind or license status, or for Site and SiteTrial licenses.
    if (license == default || settings.GetLicenseStatus() == default
      || settings.GetLicense().Type == LicenseType.Site || settings.GetLicense().Type == LicenseType.SiteTrial)
      return;

    try
    {
      await connectivityClient.SendCreateErrorLogRequestAsync(ValidationExceptionType.ClientValidation, validationInput, cancellationToken);
    }
    catch (Exception ex)
    {
      // Cancellation is swallowed silently; any other failure is only logged at debug level.
      if (ex is not OperationCanceledException)
      {
        logger.LogDebug(ex, "License validation failed: " + ex.Message);
      }
    }
  }
}
