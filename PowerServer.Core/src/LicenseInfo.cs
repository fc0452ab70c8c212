/// <summary>
/// Both values start empty rather than null.
/// </summary>
internal sealed class LicenseInfo
{
    private string licenseKey = string.Empty;
    private string randomNumber = string.Empty;
    /// <summary>
    /// Gets or sets license key
    /// </summary>
    public string LicenseKey
    {
        get
        {
            return this.licenseKey;
        }
        set
        {
            this.licenseKey = value;
        }
    }
    /// <summary>
    /// Gets or sets random number
    /// </summary> 
    public string RandomNumber
    {
        get
        {
            return this.randomNumber;
        }
        set
        {
            this.randomNumber = value;
        }
    }
}
