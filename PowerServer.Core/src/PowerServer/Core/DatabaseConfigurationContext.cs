/*
 * Mutable holder bundling configuration, host environment, a config directory name and a
 * connection string, with no validation.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace PowerServer.Core
{
    public class DatabaseConfigurationContext
    {

        public IConfiguration Configuration { get; set; }

        public IHostEnvironment HostingEnvironment { get; set; }

        /// <summary>
        /// Stays "Config" unless a caller assigns another value.
        /// </summary>
        public string AppConfigDirectory { get; set; } = "Config";

        public string ConnectionString { get; set; }
    }
}
