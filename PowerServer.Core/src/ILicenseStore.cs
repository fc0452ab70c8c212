using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Where the licence the server last received is kept, for running on while the licence server is out of reach.
/// </summary>
internal interface ILicenseStore
{
    Task<LicenseState> GetStateAsync(string licenseKey);

    Task RefreshAsync(string licenseKey, CancellationToken cancellationToken);

    Task SaveAsync(LicenseStatus status, CancellationToken cancellationToken);

    Task<LicenseState> __ned7b547781bdc0249feda465(LicenseInfo2 license);
}
