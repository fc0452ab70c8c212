/// <summary>
/// How the last licence heartbeat went.
/// </summary>
internal enum LicenseCheckPhase
{
    None,
    Degraded,
    Unavailable,
    Offline
}
