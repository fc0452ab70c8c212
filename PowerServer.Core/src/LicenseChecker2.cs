/*
 * Registers as the ILicenseChecker and keeps a settings writer and a live options monitor. The
 * nested LicenseInfo holds the fields of one license.
 */
using Microsoft.Extensions.Options;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(ILicenseChecker))]
internal sealed class LicenseChecker2 : ILicenseChecker
{
    private readonly ISettingsWriter _settingsWriter;
    private readonly IOptionsMonitor<PowerServerOptions> _optionsMonitor;

    public LicenseChecker2(ISettingsWriter settingsWriter, IOptionsMonitor<PowerServerOptions> optionsMonitor)
    {
        _settingsWriter = settingsWriter;
        _optionsMonitor = optionsMonitor;
    }

    /// <summary>
    /// String fields start empty rather than null and the type starts as Subscription. The four
    /// date values start at zero until set.
    /// </summary>
    private sealed class LicenseInfo
    {
        public string HashCode { get; set; } = string.Empty;

        public string LicenseKey { get; set; } = string.Empty;

        public string CategoryName { get; set; } = string.Empty;

        public LicenseType LicenseType { get; set; } = LicenseType.Subscription;

        public long StartDate { get; set; }

        public long ExpireDate { get; set; }

        public long SupportStartDate { get; set; }

        public long SupportExpireDate { get; set; }

        public string Watermark { get; set; } = string.Empty;
    }
}
