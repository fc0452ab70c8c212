/// <summary>
/// Where the licence the server last received is kept.
/// </summary>
internal interface ILicenseStore
{
}
