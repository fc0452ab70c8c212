/// <summary>
/// Enforces the licensed session count; LicenseEnforcer implements it.
/// </summary>
internal interface ISessionManager
{
}
