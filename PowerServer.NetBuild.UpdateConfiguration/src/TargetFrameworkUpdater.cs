using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Sets the TargetFramework of the solution's projects (ServerAPIs, AppModels, UserExtensions) to
/// options.TargetFramework.
/// </summary>
internal class TargetFrameworkUpdater : ConfigurationUpdaterBase
{
    private readonly ILogger _logger;

    public TargetFrameworkUpdater(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<TargetFrameworkUpdater>();
    }

    public void Update(UpdateConfigurationOptions options)
    {
        foreach (var fileName in GetProjectFiles(options))
        {
            var document = LoadProject(fileName);
            // Every TargetFramework element, conditional ones included, gets the same value.
            // TargetFrameworks has another local name and is left alone.
            var elements = document.Descendants()
                .Where(x => PowerServerConstants.TARGETFRAMEWORK.Equals(x.Name.LocalName, StringComparison.OrdinalIgnoreCase));
            foreach (var element in elements)
            {
                element.Value = options.TargetFramework;
            }

            // Each project is saved on its own, so a failure in a later project leaves the earlier
            // ones already rewritten.
            SaveProject(document, fileName);
            _logger.LogDebug(Lang.UPDATECONFIGURATION_PROJECTFILE_UPDATED, fileName);
        }
    }
}
