/// <summary>
/// The state of the server's licence as last checked.
/// </summary>
internal enum LicenseStatus
{
    Normal,
    Valid,
    Limited,
    Expired,
    Unusable,
    Disabled,
    Invalid,
    Offlined
}
