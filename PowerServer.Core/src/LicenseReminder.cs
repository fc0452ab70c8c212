/// <summary>
/// Carries a remind flag and a day count, which default to false and zero.
/// </summary>
internal sealed class LicenseReminder
{
    public bool Remind { get; set; }

    public int RemainingDays { get; set; }
}
