/*
 * Decides whether the current license lets a session go ahead and returns the outcome in a
 * SessionHolder. Site-trial licenses are handed to ValidateSiteTrial. Every other license type is
 * checked against its start date, its expiry date and an optional grace period, all compared as
 * UTC calendar dates. A failure returns false together with a LicenseNotice that explains it. The
 * grace-period case sends its notice through the ApiClient and still returns true.
 * SqliteDefaultsInitializer is a connection preset that selects Sqlite.
 */
using PowerServer.Core;
using PowerServer.Shared;

using System;
using System.Threading;
using System.Threading.Tasks;

[Injection(typeof(ILicenseInfoProvider))]
internal sealed partial class LicenseValidator : ILicenseInfoProvider
{
    /// <summary>
    /// The license record is read through Get at each validation call rather than being kept in a
    /// field here.
    /// </summary>
    private readonly ISettingsWriter _pblicense;
    private readonly ApiClient _pbmgtService;
    public LicenseValidator(ISettingsWriter pblicense, ApiClient pbmgtService)
    {
        _pblicense = pblicense;
        _pbmgtService = pbmgtService;
    }

    public async Task<SessionHolder> TryValidateLicenseAsync(CancellationToken cancellationToken = default)
    {
        if (_pblicense.Get().Type == LicenseType.SiteTrial)
            return ValidateSiteTrial();
        return await TryValidateSiteAsync(cancellationToken);
    }

    private async Task<SessionHolder> TryValidateSiteAsync(CancellationToken cancellationToken)
    {
        var license = _pblicense.Get();
        var startDate = UnixTimeConverter.FromUnixTime(license.StartDate);
        var expireDate = UnixTimeConverter.FromUnixTime(license.ExpireDate);
        var dateFormat = StringResolver.Get(-1034293904);

        // Only the date part is compared, so a license that starts later today already counts as
        // started.
        if (startDate.Date > DateTime.UtcNow.Date)
        {
            var notice = new LicenseNotice(RequestKind.LicenseNotStarted);
            notice.SetTitle(Messages.LicenseNotStartedTitle());
            notice.SetMessage(Messages.LicenseNotStartedMessage());
            notice.GetProperties()[Messages.CurrentDateKey()] = DateTime.UtcNow.Date.ToString(dateFormat);
            notice.GetProperties()[Messages.StartDateKey()] = UnixTimeConverter.FromUnixTime(license.StartDate, null);
            // The holder carries the false result together with the notice, so the caller can
            // report why validation failed.
            var properties = new SessionHolder();
            properties.Set(false);
            properties.Set(notice);
            return properties;
        }

        // An ExpireDate of 0 skips this branch, so such a license is never treated as expired
        // here.
        if (expireDate.Date < DateTime.UtcNow.Date && license.ExpireDate != 0)
        {
            // Grace days are added only when IsGracePeriodExceed returns true. Example: an expiry
            // on the 10th with 5 grace days gives a grace date of the 15th. From the 11th through
            // the 15th the grace notice is sent, and from the 16th on the license is reported as
            // expired.
            var graceDate = IsGracePeriodExceed(license) ? expireDate.AddDays(license.LicenseGracePeriodDay) : expireDate;
            if (graceDate.Date < DateTime.UtcNow.Date)
            {
                var notice = new LicenseNotice(RequestKind.LicenseExpired);
                notice.SetTitle(Messages.LicenseExpiredTitle());
                notice.SetMessage(Messages.LicenseExpiredMessage());
                notice.GetProperties()[Messages.CurrentDateKey()] = DateTime.UtcNow.Date.ToString(dateFormat);
                notice.GetProperties()[Messages.ExpireDateKey()] = expireDate.Date.ToString(dateFormat);
                notice.GetProperties()[Messages.GraceDateKey()] = graceDate.ToString(dateFormat);
                var properties = new SessionHolder();
                properties.Set(false);
                properties.Set(notice);
                return properties;
            }

            // Past expiry but still within grace: the caller gets a plain true result with no
            // notice in the holder.
            var wNotice = new LicenseNotice(RequestKind.LicenseGracePeriod);
            wNotice.SetTitle(Messages.GracePeriodTitle());
            wNotice.SetMessage(Messages.GracePeriodMessage());
            wNotice.GetProperties()[Messages.CurrentDateKey()] = DateTime.UtcNow.Date.ToString(dateFormat);
            wNotice.GetProperties()[Messages.ExpireDateKey()] = expireDate.Date.ToString(dateFormat);
            wNotice.GetProperties()[Messages.GraceDateKey()] = graceDate.ToString(dateFormat);
            // The notice is sent and awaited before the result is returned, so a failure in
            // SendNoticeAsync stops validation from returning true.
            await _pbmgtService.SendNoticeAsync(wNotice, cancellationToken, true);
            var wProperties = new SessionHolder();
            wProperties.Set(true);
            return wProperties;
        }

        var result = new SessionHolder();
        result.Set(true);
        return result;
    }
}

internal sealed class SqliteDefaultsInitializer : ConnectionBase
{
    public SqliteDefaultsInitializer()
    {
        // Only the connection type is set here; everything else comes from ConnectionBase.
        connectionConfiguration.ConnectionType = RalmeLia.Data.DatabaseType.Sqlite;
    }
}
