using PowerServer.Shared;

/// <summary>
/// Registered in the container as the IConfigurationSource implementation.
/// </summary>
[Injection(typeof(IConfigurationSource))]
internal sealed class ConfigurationBinding : IConfigurationSource
{
    private readonly ISettingsWriter _settingsWriter;

    public ConfigurationBinding(ISettingsWriter settingsWriter)
    {
        _settingsWriter = settingsWriter;
    }
}
