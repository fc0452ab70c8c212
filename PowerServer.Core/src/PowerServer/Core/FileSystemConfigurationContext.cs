/*
 * Bundles the configuration, host environment and config directory (default "config") with a
 * factory that builds a configuration provider from a string and an
 * ArgumentsConfigurationProvider.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace PowerServer.Core;

public class FileSystemConfigurationContext
{
    public IConfiguration Configuration { get; set; }
    public IHostEnvironment HostingEnvironment { get; set; }
    public string AppConfigDirectory { get; set; } = "config";
    public Func<string, ArgumentsConfigurationProvider, IPowerServerConfigurationProvider> ProviderFactory { get; set; }
}
