using System;

internal sealed partial class LicenseValidator
{
    public LicenseInfo2 GetInfo() => _pblicense.Get();

    /// <summary>
    /// A licence with grace days has its grace added to its expiry.
    /// </summary>
    private static bool IsGracePeriodExceed(LicenseInfo2 license) => license.LicenseGracePeriodDay > 0;

    /// <summary>
    /// A site trial runs from its start to its expiry day, with no grace.
    /// </summary>
    private SessionHolder ValidateSiteTrial()
    {
        var license = _pblicense.Get();
        var today = DateTime.UtcNow.Date;
        var result = new SessionHolder();
        if (UnixTimeConverter.FromUnixTime(license.StartDate).Date > today)
        {
            var notice = new LicenseNotice(RequestKind.LicenseNotStarted);
            notice.SetTitle(Messages.LicenseNotStartedTitle());
            notice.SetMessage(Messages.LicenseNotStartedMessage());
            result.Set(false);
            result.Set(notice);
        }
        else if (license.ExpireDate != 0 && UnixTimeConverter.FromUnixTime(license.ExpireDate).Date < today)
        {
            var notice = new LicenseNotice(RequestKind.LicenseExpired);
            notice.SetTitle(Messages.LicenseExpiredTitle());
            notice.SetMessage(Messages.LicenseExpiredMessage());
            result.Set(false);
            result.Set(notice);
        }
        return result;
    }
}
