/*
 * Rewrites three JSON configuration files so they agree with the API URL in the options. Update
 * handles the launch settings, the server file and the authentication file in that order, and each
 * step reads the file, changes values through JsonUtils.UpdateValue and writes the text back. A
 * missing launch or server file is logged and raises FileNotFoundException, which stops the later
 * steps. DIR_PROPERTY, DIR_AUTHENTICATION and EnsureDirectory come from the base class.
 */
using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;
using System;
using System.IO;

namespace PowerServer.NetBuild.UpdateConfiguration
{
    public enum RunMode
    {
        Normal,
        Test
    }

    class UrlConfigurationUpdater : ConfigurationUpdaterBase
    {
        private const string FILE_CONFIG_SERVER = "Server.json";
        private const string FILE_CONFIG_LAUNCH = "launchSettings.json";
        private const string FILE_CONFIG_AUTHENTICATION = "Authentication.json";

        private readonly ILogger _logger;

        public UrlConfigurationUpdater(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<UrlConfigurationUpdater>();
        }

        public void Update(UpdateConfigurationOptions options)
        {
            try
            {
                UpdateLaunchFile(options);
                UpdateServerFile(options);
                UpdateAuthenticationFilePath(options);
            }
            catch (Exception ex)
            {
                // The failure is logged with the exception message, then rethrown unchanged so the
                // caller still sees it.
                _logger.LogError(Lang.UPDATECONFIGURATION_URL_UPDATE_FAILED, ex.Message);
                throw;
            }

        }

        private void UpdateLaunchFile(UpdateConfigurationOptions options)
        {
            string launchFilePath = Path.Combine(options.GetServerAPIsProjectDirectory(), DIR_PROPERTY, FILE_CONFIG_LAUNCH);
            if (File.Exists(launchFilePath))
            {
                _logger.LogDebug(Lang.UPDATECONFIGURATION_LAUNCHFILE_UPDATING, launchFilePath);
                string content = File.ReadAllText(launchFilePath);
                var uri = new UriBuilder(options.APIUrl);
                // The leading slash is dropped and "/PowerServer" is appended, so a path of
                // "/myapp" gives "myapp/PowerServer". A root path "/" has length 1 and gives plain
                // "PowerServer".
                string serverLaunchUrl = uri.Path.Length <= 1 ? "PowerServer" : string.Concat(uri.Path.Substring(1, uri.Path.Length - 1), "/PowerServer");
                content = JsonUtils.UpdateValue(content, "profiles:ServerAPIs:launchUrl", serverLaunchUrl);
                if (!String.Equals(uri.Host, "localhost",StringComparison.OrdinalIgnoreCase))
                {
                    uri.Host = "0.0.0.0";
                }
                // The path is cleared so applicationUrl carries only scheme, host and port. The
                // launchUrl above already holds the path part.
                uri.Path = string.Empty;
                content = JsonUtils.UpdateValue(content, "profiles:ServerAPIs:applicationUrl", uri.ToString());
                _logger.LogDebug(Lang.UPDATECONFIGURATION_LAUNCHFILE_URL_UPDATED, uri.ToString());
                EnsureDirectory(launchFilePath);
                File.WriteAllText(launchFilePath, content);
                _logger.LogDebug(Lang.UPDATECONFIGURATION_LAUNCHFILE_UPDATED, launchFilePath);
            }
            else
            {
                _logger.LogError(Lang.UPDATECONFIGURATION_LAUNCHFILE_NOTFOUND, launchFilePath);
                throw new FileNotFoundException(string.Format(Lang.UPDATECONFIGURATION_LAUNCHFILE_NOTFOUND, launchFilePath));
            }
        }

        private void UpdateServerFile(UpdateConfigurationOptions options)
        {
            var uri = new UriBuilder(options.APIUrl);
            // A root path becomes null in the server file. Any other path, such as "/myapp", is
            // written with its leading slash, unlike the launchUrl, which strips it.
            var pathBase = "/".Equals(uri.Path) ? null : uri.Path;
            string setttingFilePath = Path.Combine(options.GetServerAPIsProjectDirectory(), FILE_CONFIG_SERVER);
            if (File.Exists(setttingFilePath))
            {
                string pathBaseProp = "pathbase";
                var content = File.ReadAllText(setttingFilePath);
                // The value is written to the top-level "pathbase" key.
                content = JsonUtils.UpdateValue(content, pathBaseProp, pathBase);
                EnsureDirectory(setttingFilePath);
                File.WriteAllText(setttingFilePath, content);
                _logger.LogDebug(Lang.UPDATECONFIGURATION_SERVERFILE_UPDATED, setttingFilePath);
            }
            else
            {
                _logger.LogError(Lang.UPDATECONFIGURATION_SERVERFILE_NOTFOUND, setttingFilePath);
                throw new FileNotFoundException(string.Format(Lang.UPDATECONFIGURATION_SERVERFILE_NOTFOUND, setttingFilePath));
            }
        }

        private void UpdateAuthenticationFilePath(UpdateConfigurationOptions options)
        {
            // Unlike the other two files, a missing authentication file is skipped silently and
            // throws nothing.
            string severSettingFilePath = Path.Combine(options.GetUserExtensionsProjectDirectory(), DIR_AUTHENTICATION, FILE_CONFIG_AUTHENTICATION);
            if (File.Exists(severSettingFilePath))
            {
                _logger.LogDebug(Lang.UPDATECONFIGURATION_SEVERSETTINGFILE_UPDATING, severSettingFilePath);
                var content = File.ReadAllText(severSettingFilePath);
                // DIR_AUTHENTICATION serves here as the JSON node name as well as the folder name.
                // The file is rewritten only when that node exists.
                if (JsonUtils.HasNode(content, DIR_AUTHENTICATION))
                {
                    var uri = new UriBuilder(options.APIUrl);
                    // The authority keeps the full API URL, including its path and original host,
                    // unlike the launch file's applicationUrl.
                    var authority = uri.ToString();
                    content = JsonUtils.UpdateValue(content, "Authentication:Authority", authority);
                    _logger.LogDebug(Lang.UPDATECONFIGURATION_SEVERSETTINGFILE_AUTHORITY_UPDATED, authority);
                    EnsureDirectory(severSettingFilePath);
                    File.WriteAllText(severSettingFilePath, content);
                    _logger.LogDebug(Lang.UPDATECONFIGURATION_SEVERSETTINGFILE_UPDATED, severSettingFilePath);
                }
            }
        }
    }

}
