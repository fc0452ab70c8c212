/*
 * Pairs an application name with its ApplicationConfiguration, so that an entry of the
 * configuration dictionary can be handled as one object.
 */
namespace PowerServer.Core
{
    public class ApplicationConfigurationItem
    {
        private string applicationName;

        private ApplicationConfiguration configuration;

        public ApplicationConfigurationItem()
        {
            // The parameterless constructor leaves neither property null: it sets an empty name
            // and a fresh configuration.
            ApplicationName = string.Empty;
            Configuration = new ApplicationConfiguration();
        }

        public ApplicationConfigurationItem(string applicationName, ApplicationConfiguration configuration)
        {
            // This constructor stores both values exactly as given, including null.
            Configuration = configuration;
            ApplicationName = applicationName;
        }

        public string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        public ApplicationConfiguration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        /// <summary>
        /// A configuration-file entry: the key is the application name.
        /// </summary>
        public static implicit operator ApplicationConfigurationItem(KeyValuePair<string, ApplicationConfiguration> entry)
            => new(entry.Key, entry.Value);
    }
}
