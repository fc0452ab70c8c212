/*
 * Applies a chosen set of configuration updates to a solution directory. UpdateConfigAsync first
 * checks that the directory exists, then runs each updater whose flag is set in the options. The
 * order is fixed: API URL, database config, license code, data provider, target framework, license
 * version. Only the data provider step is awaited and given the cancellation token; the others run
 * synchronously.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.UpdateConfiguration
{
    [PowerServer.Tools.Sdk.Injection(typeof(IUpdateConfigurationService))]
    internal class UpdateConfigurationService : IUpdateConfigurationService
    {
        private readonly AppConfigurationUpdater _appUpdater;
        private readonly UrlConfigurationUpdater _urlUpdater;
        private readonly LicConfigurationUpdater _licUpdater;
        private readonly DataProviderUpdater _dataProviderUpdater;
        private readonly TargetFrameworkUpdater _targetFrameworkUpdater;
        private readonly LicensePsVersionUpdater _versionUpdater;

        /// <summary>
        /// Every updater receives the same logger factory and is built once here, so all calls on
        /// this instance reuse them.
        /// </summary>
        public UpdateConfigurationService(ILoggerFactory loggerFactory)
        {
            _appUpdater = new AppConfigurationUpdater(loggerFactory);
            _urlUpdater = new UrlConfigurationUpdater(loggerFactory);
            _licUpdater = new LicConfigurationUpdater(loggerFactory);
            _versionUpdater = new LicensePsVersionUpdater(loggerFactory);
            _dataProviderUpdater = new DataProviderUpdater(loggerFactory);
            _targetFrameworkUpdater = new TargetFrameworkUpdater(loggerFactory);
        }

        public async Task<bool> UpdateConfigAsync(UpdateConfigurationOptions options, CancellationToken cancellationToken)
        {
            // A missing directory returns false with no update run; true only means the directory
            // existed, even if no flag was set.
            if (Directory.Exists(options.SolutionDirectory))
            {
                if (options.IsUpdateAPIUrl)
                {
                    _urlUpdater.Update(options);
                }

                if (options.IsUpdateDBConfig)
                {
                    _appUpdater.Update(options);
                }

                if (options.IsUpdateLicenseCode)
                {
                    _licUpdater.Update(options);
                }

                if (options.IsUpdateDataProvider)
                {
                    // The token reaches only this step; cancellation is not checked between the
                    // other steps.
                    await _dataProviderUpdater.UpdateAsync(options, cancellationToken);
                }

                if (options.IsUpdateTargetFramework)
                {
                    _targetFrameworkUpdater.Update(options);
                }

                if (options.IsUpdateLicensePsVersion)
                {
                    _versionUpdater.Update(options);
                }

                return true;
            }

            return false;
        }
    }
}
