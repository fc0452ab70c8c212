/// <summary>
/// Checks the licence options; LicenseChecker2 implements it.
/// </summary>
internal interface ILicenseChecker
{
}
