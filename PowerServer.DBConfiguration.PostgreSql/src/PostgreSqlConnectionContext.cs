/*
 * Describes one PostgreSQL connection: its key, type, connection string, connection object and
 * schema provider. Property lookups parse the string given to the constructor with Npgsql's
 * builder, then fall back to a case-insensitive map of extra values. Setting ConnectionString
 * later does not change what lookups return.
 */
using Npgsql;
using PowerServer.Tools.Sdk;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.Json.Nodes;
using System.Text.Json;
using System.Data.Common;

namespace PowerServer.DBConfiguration.PostgreSql
{
    internal class PostgreSqlConnectionContext : IDbConnectionContext
    {
        private readonly NpgsqlConnectionStringBuilder _builder;

        public PostgreSqlConnectionContext(string connectionString)
        {
            _builder = new NpgsqlConnectionStringBuilder(connectionString);
            ExtraProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public string ConnectionKey { get; set; }

        public string DatabaseType { get; set; }

        public string ConnectionString { get; set; }

        public IDbConnection Connection { get; set; }

        public IDbSchemaProvider SchemaProvider { get; set; }

        public IDictionary<string, object> ExtraProperties { get; }

        public object GetConnectionPropertyValue(string key)
        {
            // Builder keys win over extra keys with the same name, and a key found in neither
            // yields null rather than an exception.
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
