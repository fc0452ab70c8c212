/*
 * Registers a file-based IPowerServerConfigurationProvider. The callback fills a context, and
 * three required values are checked. The config file path is then built from the directory and the
 * environment name. Finally the provider is created at once and added as a singleton instance.
 */
using System;
using System.IO;

using PowerServer.Core;
using RalmeLia.Data;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class FileSystemServiceCollectionExtensions
    {
        public static IServiceCollection AddAppConfigFromFileSystem(this IServiceCollection services, Action<FileSystemConfigurationContext> contextAction)
        {
            var filesystemConfigurationContext = new FileSystemConfigurationContext();
            contextAction.Invoke(filesystemConfigurationContext);

            // The checks run in this order, so a missing directory is reported before a missing
            // HostingEnvironment or Configuration.
            var appConfigDirectory = filesystemConfigurationContext.AppConfigDirectory ?? throw new ArgumentNullException($"AppConfigDirectory cannot be null");

            if (filesystemConfigurationContext.HostingEnvironment == null)
            { throw new ArgumentNullException($"HosintEnvironment cannot be null"); } 
            var configuration = filesystemConfigurationContext.Configuration ?? throw new ArgumentNullException($"Configuration cannot be null");

            if (!Path.IsPathRooted(appConfigDirectory))
            {
                appConfigDirectory = Path.Combine(AppContext.BaseDirectory, appConfigDirectory);
            }

            var appConfigFileName = StringResolver.Get(-1034292823);
            var environmentName = configuration[StringResolver.Get(-1034292863)];
            if (!string.IsNullOrWhiteSpace(environmentName) && environmentName != StringResolver.Get(-1034292765))
            {
                appConfigFileName = string.Concat(StringResolver.Get(-1034292783), environmentName, StringResolver.Get(-1034292795));
            }

            string filePath = Path.Combine(appConfigDirectory, appConfigFileName);

            var argumentsProvider = new ArgumentsConfigurationProvider(filesystemConfigurationContext.Configuration);
            // A ProviderFactory supplied by the caller is used when present. If it is unset or
            // returns null, the default FileSystemConfigurationProvider is built from the same
            // path and arguments.
            var provider = filesystemConfigurationContext.ProviderFactory?.Invoke(filePath, argumentsProvider) ?? new FileSystemConfigurationProvider(filePath, argumentsProvider);

            // Unlike the database registration, the provider instance already exists here, so it
            // is constructed during service registration.
            services.AddSingleton<IPowerServerConfigurationProvider>(provider);
            return services;
        }
    }
}
