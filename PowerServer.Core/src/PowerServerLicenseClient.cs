/*
 * Answers license and instance queries from the settings writer and wraps the answers in completed
 * tasks. No work is deferred, and the cancellation token is not consulted.
 */
using PowerServer.Core;
using PowerServer.Shared;
using System;
using System.Threading;
using System.Threading.Tasks;

[Injection(typeof(IPowerServerLicenseClient))]
internal sealed class PowerServerLicenseClient : IPowerServerLicenseClient
{
    #region Fields
    private readonly ISettingsWriter activator;
    #endregion Fields

    #region Constructors
    public PowerServerLicenseClient(ISettingsWriter activator)
    {
        this.activator = activator;
    }
    #endregion Constructors

    #region interface IPowerServerLicenseClient
    public Task<LicenseQueryResult> GetLicenseAsync(CancellationToken cancellationToken)
    {
        // GetLicense is called once for each field. The stored dates are counts of seconds since
        // the Unix epoch, turned into UTC DateTime values, so a StartDate of 3600 is one hour past
        // the epoch. SessionUsed comes from the writer's session count, not from the license.
        return Task.FromResult(new LicenseQueryResult()
        {
            LicenseKey = activator.GetLicense().Attachment,
            SessionNumber = activator.GetLicense().SessionNumber,
            StartTime = DateTime.UnixEpoch.AddSeconds(activator.GetLicense().StartDate),
            ExpireTime = DateTime.UnixEpoch.AddSeconds(activator.GetLicense().ExpireDate),
            SupportStartTime = DateTime.UnixEpoch.AddSeconds(activator.GetLicense().SupportStartDate),
            SupportExpireTime = DateTime.UnixEpoch.AddSeconds(activator.GetLicense().SupportExpireDate),
            IsUsable = activator.GetLicense().IsUsable,
            Watermark = activator.GetLicense().Watermark,
            ProductEdition = activator.GetLicense().CategoryName,
            SessionUsed = activator.GetSessionCount(),
        });
    }

    public Task<InstanceQueryResult> GetInstanceAsync(CancellationToken cancellationToken)
    {
        // PowerServerVersion is filled from Region(), and the release date from GetBuildTime().
        return Task.FromResult(new InstanceQueryResult()
        {
            InstanceKey = activator.GetInstanceKey(),
            InstanceName = activator.GetInstanceName(),
            PowerServerVersion = activator.Region(),
            PowerServerReleaseDate = activator.GetBuildTime()
        });
    }

    #endregion interface IPowerServerLicenseClient
}
