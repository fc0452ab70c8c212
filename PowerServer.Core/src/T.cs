/*
 * Acts as a health monitor that rechecks the license on each call and moves the stored license
 * status between Normal and Expired, Unusable or Disabled. Each time the status changes, it sends
 * a notice through the API client. A notice goes out only on a change into or out of Normal, so
 * repeated calls in an unchanged state send nothing. A session-counter holder is also defined
 * here.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(IHealthMonitor))]
internal sealed class LicenseChecker : IHealthMonitor
{
    private readonly ConnectivityClient connectivityClient;

    private readonly ISettingsWriter settings;

    private readonly ApiClient apiClient;

    private readonly ILicenseInfoProvider licenseInfoProvider;

    public LicenseChecker(ConnectivityClient connectivityClient, ISettingsWriter settings, ApiClient apiClient, ILicenseInfoProvider licenseInfoProvider)
    {
        this.connectivityClient = connectivityClient;

        this.settings = settings;

        this.apiClient = apiClient;

        this.licenseInfoProvider = licenseInfoProvider;
    }

    public async Task CheckAsync(CancellationToken cancellationToken)
    {
        // The whole check is skipped unless the stored health status is Healthy.
        if (settings.GetHealthStatus() != HealthStatus.Healthy)
        {
            return;
        }

        ServiceInitializer result = await connectivityClient.GetLicenseInformationAsync(cancellationToken);

        if (result.IsSuccess())
        {
            // Status and license data are saved first, so that GetLicense below reads the license
            // that was just fetched.
            settings.Set(result.GetStatusData());

            settings.Set(result.GetLicenseData());

            if (settings.GetLicense().IsUsable)
            {
                SessionHolder session = await licenseInfoProvider.TryValidateLicenseAsync(cancellationToken);

                if (session.IsSuccess())
                {
                    settings.Set(licenseInfoProvider.GetInfo());

                    LicenseNotice notice;

                    // Each recovery branch first sets the status back to Normal, so the next call
                    // takes the silent path.
                    if (settings.GetLicenseStatus() == LicenseStatus.Expired)
                    {
                        settings.Set(LicenseStatus.Normal);

                        notice = new LicenseNotice(RequestKind.LicenseRenewed);

                        notice.SetTitle(Messages.LicenseRenewedTitle());

                        notice.SetMessage(Messages.LicenseRenewedMessage());

                        // A null expire date is stored as an empty property value.
                        string? expireDate = UnixTimeConverter.ToText(settings.GetLicense().ExpireDate, null);

                        // The renewed date is today's date in UTC, in the format given by the
                        // resolved string.
                        notice.Properties()[Messages.RenewedDateKey()] = DateTime.UtcNow.Date.ToString(StringResolver.Resolve(-1034293904));

                        notice.Properties()[Messages.ExpireDateKey()] = expireDate ?? string.Empty;
                    }
                    else if (settings.GetLicenseStatus() == LicenseStatus.Unusable)
                    {
                        settings.Set(LicenseStatus.Normal);

                        notice = new LicenseNotice(RequestKind.LicenseUsable);

                        notice.SetTitle(Messages.LicenseUsableTitle());

                        notice.SetMessage(Messages.LicenseUsableMessage());
                    }
                    else if (settings.GetLicenseStatus() == LicenseStatus.Disabled)
                    {
                        settings.Set(LicenseStatus.Normal);

                        notice = new LicenseNotice(RequestKind.LicenseEnabled);

                        notice.SetTitle(Messages.LicenseEnabledTitle());

                        notice.SetMessage(Messages.LicenseEnabledMessage());
                    }
                    else
                    {
                        // The status was already Normal, so nothing has changed and no notice is
                        // sent.
                        return;
                    }

                    await apiClient.SendNoticeAsync(notice, cancellationToken, true);
                }
                else if (settings.GetLicenseStatus() == LicenseStatus.Normal)
                {
                    settings.Set(LicenseStatus.Expired);

                    settings.Prefix(session.Message);

                    LicenseNotice notice = session.GetNotice();

                    // The session's notice keeps its kind, title and details and gets only a new
                    // message: the expired kind gets the expired text and any other kind gets the
                    // invalid text.
                    if (notice.Kind() == RequestKind.LicenseExpired)
                    {
                        notice.SetMessage(Messages.LicenseExpiredMessage());
                    }
                    else
                    {
                        notice.SetMessage(Messages.LicenseInvalidMessage());
                    }

                    await apiClient.SendNoticeAsync(notice, cancellationToken, true);
                }
            }
            else if (settings.GetLicenseStatus() == LicenseStatus.Normal)
            {
                settings.Set(LicenseStatus.Unusable);

                settings.Prefix(settings.GetLicense().UnusableMessage);

                LicenseNotice notice = new LicenseNotice(RequestKind.LicenseUnusable);

                notice.SetTitle(Messages.LicenseUnusableTitle());

                notice.SetMessage(Messages.LicenseUnusableMessage());

                // The reason is read back from settings after Prefix has been given the license's
                // unusable message.
                notice.Properties()[Messages.UnusableReasonKey()] = settings.Prefix();

                await apiClient.SendNoticeAsync(notice, cancellationToken, true);
            }
        }
        else
        {
            LicenseNotice? received = result.GetNotice();

            // When a Disabled notice comes from a failed fetch, a Normal license is disabled once;
            // if the status is not Normal, the method returns and the notice is not sent again.
            if (received != null && received.Kind() == RequestKind.LicenseDisabled)
            {
                if (settings.GetLicenseStatus() != LicenseStatus.Normal)
                {
                    return;
                }

                // The new notice has the same kind but its own title and text; the received
                // details are copied in only when there are any.
                LicenseNotice notice = new LicenseNotice(received.Kind());

                notice.SetTitle(Messages.LicenseDisabledTitle());

                notice.SetMessage(Messages.LicenseDisabledMessage());

                if (received.Properties().Any())
                {
                    JsonDeserializer.AddRange(notice.Properties(), received.Properties());
                }

                settings.Set(LicenseStatus.Disabled);

                // Prefix receives the disabled message that was just set on the new notice.
                settings.Prefix(notice.GetText());

                await apiClient.SendNoticeAsync(notice, cancellationToken, true);
            }
            else
            {
                LicenseNotice? other = result.GetNotice();

                // An Invalid notice is forwarded unchanged and the license status is left as it
                // is; any other failure, or a missing notice, does nothing.
                if (other != null && other.Kind() == RequestKind.LicenseInvalid)
                {
                    await apiClient.SendNoticeAsync(other, cancellationToken, true);
                }
            }
        }
    }
}

/// <summary>
/// Holds two counts with no checks, so any int value, negative ones included, is kept as given.
/// </summary>
internal sealed class SessionCounters : OperationResult
{
    private int totalInstanceNumber;

    private int totalSessionNumber;

    public SessionCounters()
    {
    }

    public int TotalInstanceNumber
    {
        get
        {
            return totalInstanceNumber;
        }
        set
        {
            totalInstanceNumber = value;
        }
    }

    public int TotalSessionNumber
    {
        get
        {
            return totalSessionNumber;
        }
        set
        {
            totalSessionNumber = value;
        }
    }
}
