using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Writes the licence code it is given into "PowerServer:LicenseCode" of the server's Server.json.
/// The code is only stored; it is checked by the server at its start.
/// </summary>
internal class LicConfigurationUpdater : ConfigurationUpdaterBase
{
    private const string FILE_CONFIG_SERVER = "Server.json";

    private readonly ILogger _logger;

    public LicConfigurationUpdater(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<LicConfigurationUpdater>();
    }

    public void Update(UpdateConfigurationOptions options)
    {
        var filePath = Path.Combine(options.GetServerAPIsProjectDirectory(), FILE_CONFIG_SERVER);
        if (!File.Exists(filePath))
        {
            _logger.LogError(Lang.UPDATECONFIGURATION_SERVERFILE_NOTFOUND, filePath);
            throw new FileNotFoundException(string.Format(Lang.UPDATECONFIGURATION_SERVERFILE_NOTFOUND, filePath));
        }

        var content = File.ReadAllText(filePath);
        content = SetJsonValue(content, $"{PowerServerOptions.Position}:{nameof(PowerServerOptions.LicenseCode)}", options.LicenseCode);
        File.WriteAllText(filePath, content);
        _logger.LogDebug(Lang.UPDATECONFIGURATION_SERVERFILE_UPDATED, filePath);
    }
}
