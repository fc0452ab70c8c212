/// <summary>
/// Fetches and checks the licence of this server; LicenseValidator implements it.
/// </summary>
internal interface ILicenseInfoProvider
{
}
