using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Sets the version of the PowerServer.Api and PowerServer.Core package references of the server
/// project to the version the licence is for (options.LicensePsVersion).
/// </summary>
internal class LicensePsVersionUpdater : ConfigurationUpdaterBase
{
    private readonly ILogger _logger;

    public LicensePsVersionUpdater(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<LicensePsVersionUpdater>();
    }

    public void Update(UpdateConfigurationOptions options)
    {
        var fileName = options.GetServerAPIsProjectFileName();
        var document = LoadProject(fileName);
        var packages = new[] { PowerServerConstants.PSAPIPACKAGENAME, PowerServerConstants.PSCOREPACKAGENAME };
        // Both the element name and Include are compared ignoring case, and other package
        // references stay as they are.
        var elements = document.Descendants()
            .Where(x => PowerServerConstants.PACKAGEREFERENCE.Equals(x.Name.LocalName, StringComparison.OrdinalIgnoreCase)
                        && packages.Contains((string?)x.Attribute(PowerServerConstants.INCLUDE), StringComparer.OrdinalIgnoreCase));
        foreach (var element in elements)
        {
            // The version is set whatever it was before, so it can be lowered. A missing reference
            // is not added.
            element.SetAttributeValue(PowerServerConstants.VERSION, options.LicensePsVersion);
        }

        // The project is saved even when no reference matched.
        SaveProject(document, fileName);
        _logger.LogDebug(Lang.UPDATECONFIGURATION_PROJECTFILE_UPDATED, fileName);
    }
}
