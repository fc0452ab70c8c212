/// <summary>
/// A session holder that carries licence information and runtime settings. The notice constructor
/// marks the holder as not succeeded, stores the notice, and keeps fresh default licence and
/// settings objects, while the other constructor only stores the objects it is given. Each pair of
/// getters returns the same field. OperationResult starts as succeeded with an empty error message.
/// </summary>
internal sealed class ServiceInitializer : SessionHolder
{
    private readonly LicenseInfo2 _licenseInfo = new LicenseInfo2();
    private readonly RuntimeSettings _runtimeSettings = new RuntimeSettings();

    public ServiceInitializer(LicenseNotice notice)
    {
        Configure(false);
        Configure(notice);
    }

    public ServiceInitializer(LicenseInfo2 licenseInfo, RuntimeSettings runtimeSettings)
    {
        _licenseInfo = licenseInfo;
        _runtimeSettings = runtimeSettings;
    }

    private void Configure(bool succeeded) => SetSucceeded(succeeded);

    private void Configure(LicenseNotice notice) => SetNotice(notice);

    /// <summary>
    /// The licence the licence server sent, and the settings that came with it.
    /// </summary>
    public LicenseInfo2 GetLicenseData() => _licenseInfo;

    public LicenseInfo2 GetLicenseState() => _licenseInfo;

    public RuntimeSettings GetSettings() => _runtimeSettings;

    public RuntimeSettings GetStatusData() => _runtimeSettings;
}

internal class OperationResult
{
    public bool Succeeded { get; set; } = true;

    public string ErrorMessage { get; set; } = string.Empty;
}
