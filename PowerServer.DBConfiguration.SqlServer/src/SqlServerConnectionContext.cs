/*
 * Holds one SQL Server connection's key, database type, connection string, live connection and
 * schema provider, and answers property lookups from the parsed connection string first, then from
 * caller-supplied extras.
 */
using Microsoft.Data.SqlClient;
using PowerServer.Tools.Sdk;
using System;
using System.Collections.Generic;
using System.Data;

namespace PowerServer.DBConfiguration.SqlServer
{
    internal class SqlServerConnectionContext : IDbConnectionContext
    {
        public string ConnectionKey { get; set; } = string.Empty;
        public string DatabaseType { get; set; } = string.Empty;
        public string ConnectionString { get; set; } = string.Empty;

        private readonly SqlConnectionStringBuilder _builder;

        public SqlServerConnectionContext(string connectionString)
        {
            // The builder parses the constructor's argument once. Later changes to the
            // ConnectionString property do not affect lookups.
            _builder = new SqlConnectionStringBuilder(connectionString);
            // Extra property names match regardless of case, so "Timeout" and "timeout" refer to
            // the same entry.
            ExtraProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public IDbConnection Connection { get; set; }

        public IDbSchemaProvider SchemaProvider { get; set; }

        public IDictionary<string, object> ExtraProperties { get; }

        public object GetConnectionPropertyValue(string key)
        {
            // Keys the builder reports take precedence over an extra property with the same name.
            // A key found in neither returns null.
            if (_builder.ContainsKey(key))
            {
                return _builder[key];
            }
            else if (ExtraProperties.ContainsKey(key))
            {
                return ExtraProperties[key];
            }
            return null;
        }
    }
}
