/// <summary>
/// The kind of licence a server runs under.
/// </summary>
internal enum LicenseType
{
    Subscription,
    Perpetual,
    Site,
    SiteTrial
}
