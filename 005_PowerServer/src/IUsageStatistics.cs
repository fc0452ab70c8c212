/// <summary>
/// Watches the licence status; LicenseStatusWatcher implements it.
/// </summary>
internal interface IUsageStatistics
{
}
