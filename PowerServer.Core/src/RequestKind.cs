/// <summary>
/// The kind of a notice the server sends about itself.
/// </summary>
internal enum RequestKind
{
    General,
    Bootstrap,
    UnknownError,
    InvalidException,
    Unhealthy,
    UnhealthyRecovered,
    HealthDegraded,
    HealthRecovered,
    DegradedRecovered,
    ConnectionFailed,
    Offline,
    Reconnected,
    ServiceResumed,
    LicenseNotStarted,
    LicenseExpired,
    LicenseGracePeriod,
    LicenseRenewed,
    LicenseUsable,
    LicenseUnusable,
    LicenseEnabled,
    LicenseDisabled,
    LicenseInvalid,
    SessionUsage,
    SessionLimitExceeded,
    SessionLimitRestored
}
