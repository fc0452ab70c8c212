using System.Collections.Concurrent;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// ApplicationOptions Options: Key: ApplicationName, Value: ApplicationConfiguration.
/// </summary>
public class ApplicationOptions : ConcurrentDictionary<string, ApplicationConfiguration>
{
    /// <summary>
    /// Configuration section path.
    /// </summary>
    public const string Position = "Applications";

    /// <summary>
    /// Initialize a new instance of ApplicationOptions class.
    /// </summary>
    public ApplicationOptions()
        : base(StringComparer.OrdinalIgnoreCase)
    {

    }
}

/// <summary>
/// Provide informations of application which use PowerServer.
/// </summary>
public class ApplicationConfigurationItem
{
    /// <summary>
    /// Initialize a new instance of ApplicationConfigurationItem class.
    /// </summary>
    public ApplicationConfigurationItem()
    {
        // Empty defaults let the parameterless constructor serve deserialization without null
        // members.
        ApplicationName = string.Empty;
        Configuration = new ApplicationConfiguration();
    }

    /// <summary>
    /// Initialize a new instance of ApplicationConfigurationItem class.
    /// </summary>
    /// <param name="applicationName">Application name.</param>
    /// <param name="configuration">Configuration.</param>
    public ApplicationConfigurationItem(string applicationName, ApplicationConfiguration configuration)
    {
        // The configuration is stored by reference, not copied.
        Configuration = configuration;
        ApplicationName = applicationName;
    }

    /// <summary>
    /// Application name.
    /// </summary>
    public string ApplicationName { get; set; }

    /// <summary>
    /// Configuration.
    /// </summary>
    public ApplicationConfiguration Configuration { get; set; }
}
