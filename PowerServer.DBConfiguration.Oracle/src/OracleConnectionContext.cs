/*
 * Holds one Oracle connection's state: properties are set by the provider after construction,
 * while the constructor parses the connection string and prepares a case-insensitive map for extra
 * values.
 */
using Oracle.ManagedDataAccess.Client;
using PowerServer.Tools.Sdk;
using System.Data;

namespace PowerServer.DBConfiguration.Oracle
{
    internal class OracleConnectionContext : IDbConnectionContext
    {
        /// <summary>
        /// Parsed once from the constructor argument, so later changes to ConnectionString do not
        /// reach it.
        /// </summary>
        private readonly OracleConnectionStringBuilder _builder;
        public OracleConnectionContext(string connectionString)
        {
            _builder = new OracleConnectionStringBuilder(connectionString);
            ExtraProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }
        public string ConnectionKey { get; set; }
        public string DatabaseType { get; set; }

        public string ConnectionString { get; set; }
        public IDbConnection Connection { get; set; }

        public IDbSchemaProvider SchemaProvider { get; set; }

        public IDictionary<string, object> ExtraProperties { get; }

        /// <summary>
        /// Extra properties take precedence over connection-string keywords of the same name; a key
        /// found in neither returns null rather than throwing.
        /// </summary>
        public object GetConnectionPropertyValue(string key)
        {
            if (ExtraProperties.ContainsKey(key))
            {
                return ExtraProperties[key];
            }
            else if (_builder.ContainsKey(key))
            {
                return _builder[key];
            }
            return null;
        }
    }
}
