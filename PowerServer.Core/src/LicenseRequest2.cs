/// <summary>
/// Carries a license key, instance key and session number, which default to empty strings and zero.
/// </summary>
internal sealed class LicenseRequest2
{
  public LicenseRequest2()
  {
  }

  public string LicenseKey { get; set; } = string.Empty;
  public string InstanceKey { get; set; } = string.Empty;
  public int SessionNumber { get; set; } = 0;
}
