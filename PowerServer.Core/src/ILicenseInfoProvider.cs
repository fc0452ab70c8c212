using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Fetches and checks the licence of this server; LicenseValidator implements it.
/// </summary>
internal interface ILicenseInfoProvider
{
    Task<SessionHolder> TryValidateLicenseAsync(CancellationToken cancellationToken = default);

    LicenseInfo2 GetInfo();
}
