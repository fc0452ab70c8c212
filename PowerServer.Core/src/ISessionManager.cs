using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Enforces the licensed session count; LicenseEnforcer implements it.
/// </summary>
internal interface ISessionManager
{
    Task EnforceLicenseAsync(CancellationToken cancellationToken);
}
