using PowerServer.Tools.Sdk;
using System.Data;
using System.Data.Common;

namespace PowerServer.DBConfiguration.MySql
{
    /// <summary>
    /// Context for one MySQL connection. Property lookups go through a builder parsed from the
    /// connection string, so keys follow MySql.Data's own names and aliases.
    /// </summary>
    internal class MySqlConnectionContext : IDbConnectionContext
    {
        private readonly global::MySql.Data.MySqlClient.MySqlConnectionStringBuilder _builder;
        public MySqlConnectionContext(string connectionString)
        {
            _builder = new global::MySql.Data.MySqlClient.MySqlConnectionStringBuilder(connectionString);
            ExtraProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets or sets the key of the connection.
        /// </summary>
        public string ConnectionKey { get; set; }

        /// <summary>
        /// Gets or sets the type of the database.
        /// </summary>
        public string DatabaseType { get; set; }

        /// <summary>
        /// Gets or sets the database connection.
        /// </summary>
        public IDbConnection Connection { get; set; }

        /// <summary>
        /// Gets or sets the database connection string.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Gets or sets the database schema provider.
        /// </summary>
        public IDbSchemaProvider SchemaProvider { get; set; }

        /// <summary>
        /// Gets/sets extra data about the connection.
        /// </summary>
        public IDictionary<string, object> ExtraProperties { get; }

        /// <summary>
        /// Connection-string options take precedence over extra properties with the same key; both
        /// lookups ignore case. Returns null when neither holds the key.
        /// </summary>
        public object GetConnectionPropertyValue(string key)
        {
            if (_builder.ContainsKey(key))
            {
                return _builder[key];
            }

            if (ExtraProperties.ContainsKey(key))
            {
                return ExtraProperties[key];
            }
            return null;
        }
    }
}
