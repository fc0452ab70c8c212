/*
 * Acts as the PostgreSql connector provider, translating between a flat name/value property map
 * and an Npgsql connection string, building connection contexts and listing databases. One table
 * of default properties drives both directions of the translation. Building a string keeps only
 * known keys whose values differ from the defaults. Reading a string back reports every default
 * key, using the parsed value or else the default. Building a context and listing databases each
 * create their own NpgsqlConnection and wrap it in a PostgreSqlSchemaProvider.
 */
using Npgsql;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Tools.Sdk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.DBConfiguration.PostgreSql
{
    [DBConfigProvider("PostgreSql", ServiceLifetime.Singleton, Order = 3)]
    internal class PostgreSqlConnectorProvider : IDbConnectorProvider
    {
        public string DatabaseType => "PostgreSql";

        /// <summary>
        /// Returns a new case-insensitive dictionary on each call, so callers may change it freely.
        /// Its keys are passed straight to the Npgsql builder in BuildConnectionString, so they
        /// must be names that builder accepts.
        /// </summary>
        public static Dictionary<string, string> GetDefaultProperties()
        {
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Host", "" },
                { "Port", "5432" },
                { "Database", "" },
                { "Username", "" },
                { "Password", "" },
                { "Passfile", "" },
                { "Application Name", "" },
                { "Enlist", "True" },
                { "Search Path", "" },
                { "Client Encoding", "" },
                { "Encoding", "UTF8" },
                { "Timezone", "" },
                { "SSL Mode", "Disable" },
                { "Trust Server Certificate", "False" },
                { "Client Certificate", "" },
                { "Client Certificate Key", "" },
                { "Root Certificate", "" },
                { "Check Certificate Revocation", "False" },
                { "Integrated Security", "False" },
                { "Kerberos Service Name", "postgres" },
                { "Include Realm", "False" },
                { "Persist Security Info", "False" },
                { "Log Parameters", "False" },
                { "Include Error Detail", "False" },
                { "Pooling", "True" },
                { "Minimum Pool Size", "0" },
                { "Maximum Pool Size", "100" },
                { "Connection Idle Lifetime", "300" },
                { "Connection Pruning Interval", "10" },
                { "Connection Lifetime", "0" },
                { "Timeout", "15" },
                { "Command Timeout", "30" },
                { "Internal Command Timeout", "-1" },
                { "Cancellation Timeout", "2000" },
                { "EF Template Database", "" },
                { "EF Admin Database", "" },
                { "Keepalive", "0" },
                { "TCP Keepalive", "False" },
                { "TCP Keepalive Time", "0" },
                { "TCP Keepalive Interval", "0" },
                { "Read Buffer Size", "8192" },
                { "Write Buffer Size", "8192" },
                { "Socket Receive Buffer Size", "0" },
                { "Socket Send Buffer Size", "0" },
                { "Max Auto Prepare", "0" },
                { "Auto Prepare Min Usages", "5" },
                { "No Reset On Close", "False" },
                { "Load Table Composites", "False" },
                { "Options", "" },
                { "ArrayNullabilityMode", "Never" },
                { "Multiplexing", "False" },
                { "Write Coalescing Delay Us", "0" },
                { "Write Coalescing Buffer Threshold Bytes", "1000" },
                { "Server Compatibility Mode", "None" },
                { "Convert Infinity DateTime", "False" },
                { "Continuous Processing", "False" },
                { "Backend Timeouts", "False" },
                { "Preload Reader", "False" },
                { "Use Extended Types", "False" },
                { "Use Ssl Stream", "True" },
                { "Use Perf Counters", "False" },
            };
        }

        /// <summary>
        /// Example: {"Host":"db1","Port":"5432","Foo":"x"} gives "Host=db1". Port is dropped
        /// because it equals its default, and Foo is dropped because it is not in the table.
        /// </summary>
        public string BuildConnectionString(IDictionary<string, string> connectionProperties)
        {
            var defaultProperties = GetDefaultProperties();
            var builder = new Npgsql.NpgsqlConnectionStringBuilder();
            foreach (var item in connectionProperties)
            {
                // Key lookup ignores case, but the value comparison is ordinal and case-sensitive,
                // so "true" for Enlist differs from "True" and is still written out.
                if (defaultProperties.ContainsKey(item.Key) && !defaultProperties[item.Key].Equals(item.Value))
                {
                    builder.Add(item.Key, item.Value);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// The connection is only constructed here, not opened, and the same instance is shared by
        /// the context and its schema provider.
        /// </summary>
        public IDbConnectionContext BuildDbConnectionContext(string connectionKey, string connectionString, IDictionary<string, object> extraParameter)
        {
            NpgsqlConnection connection = new NpgsqlConnection(connectionString);

            PostgreSqlConnectionContext context = new PostgreSqlConnectionContext(connectionString)
            {
                ConnectionKey = connectionKey,
                DatabaseType = DatabaseType,
                Connection = connection,
                ConnectionString = connectionString,
                SchemaProvider = new PostgreSqlSchemaProvider(connection)
            };
            // Extra parameters may be null or empty. Because ExtraProperties ignores case, keys
            // that differ only in case overwrite one another, and the last one wins.
            if (extraParameter != null && extraParameter.Count > 0)
            {
                foreach (var parameter in extraParameter)
                {
                    context.ExtraProperties[parameter.Key] = parameter.Value;
                }
            }
            return context;
        }

        /// <summary>
        /// Blank input returns the case-insensitive default table. Otherwise the result is a plain
        /// case-sensitive dictionary with exactly the default table's keys, and properties outside
        /// the table are dropped.
        /// </summary>
        public IReadOnlyDictionary<string, string> GetConnectionProperties(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                return GetDefaultProperties();
            }
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(connectionString);
            Dictionary<string, string> properties = new Dictionary<string, string>();
            Dictionary<string, string> defaultProperties = GetDefaultProperties();
            foreach (var property in defaultProperties)
            {
                if (builder.ContainsKey(property.Key))
                {
                    // The builder's value is turned into a string, and a null value falls back to
                    // the table default. Example: "Host=db1;Port=6000" yields Host "db1" and Port
                    // "6000", while the other keys come from the builder or the defaults.
                    properties[property.Key] = builder[property.Key]?.ToString() ?? defaultProperties[property.Key];
                }
                else
                {
                    properties[property.Key] = defaultProperties[property.Key];
                }
            }
            return properties;
        }

        /// <summary>
        /// Uses a fresh connection built from the given string, and the extraParameter argument is
        /// not used. A null or empty result from the schema provider gives an empty list. Otherwise
        /// only the names are returned, sorted with the default string comparer.
        /// </summary>
        public async Task<IReadOnlyList<string>> GetDatabasesAsync(string connectionString, IDictionary<string, object> extraParameter, CancellationToken cancellationToken)
        {
            NpgsqlConnection connection = new NpgsqlConnection(connectionString);
            PostgreSqlSchemaProvider schemaProvider = new PostgreSqlSchemaProvider(connection);
            var dbSchemas = await schemaProvider.GetDatabasesAsync(cancellationToken);
            List<string> dbNames = new List<string>();
            if (dbSchemas != null && dbSchemas.Count > 0)
            {
                var names = dbSchemas.Select(x => x.Name).ToList();
                names.Sort();
                dbNames.AddRange(names);
            }
            return dbNames;
        }
    }
}
