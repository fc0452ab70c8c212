/// <summary>
/// Sweeps, kills and reactivates sessions and tells about option changes; SessionTimeoutService implements it.
/// </summary>
internal interface ConnectionNotifier
{
}
