/*
 * Registers as the singleton provider for "SqlServer". It turns property dictionaries into
 * connection strings and parses connection strings back into properties. It also creates
 * connection contexts and lists the database names on a server. The parse-back path adds an
 * explicit Encrypt=false when the string omits it. Each context and the schema provider built with
 * it share one SqlConnection.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Tools.Sdk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.DBConfiguration.SqlServer
{
    [DBConfigProvider("SqlServer", ServiceLifetime.Singleton, Order = 0)]
    internal class SqlServerConnectorProvider : IDbConnectorProvider
    {
        public string DatabaseType => "SqlServer";

        public string BuildConnectionString(IDictionary<string, string> connectionProperties)
        {
            var builder = new SqlConnectionStringBuilder();
            foreach (var item in connectionProperties)
            {
                // Keys the builder does not recognise are dropped silently. For example, {"Data
                // Source":"srv","Foo":"x"} keeps only Data Source.
                if (builder.ContainsKey(item.Key))
                {
                    // A value is assigned only when it differs from the builder's current value as
                    // text.
                    if (builder[item.Key]?.ToString() != item.Value)
                    {
                        builder[item.Key] = item.Value;
                    }
                }
            }
            return builder.ToString();
        }

        public IDbConnectionContext BuildDbConnectionContext(
            string connectionKey,
            string connectionString,
            IDictionary<string, object> extraParameter)
        {
            // This one connection object becomes both the context's Connection and the schema
            // provider's connection. It is not opened here.
            var connection = new SqlConnection(connectionString);
            var context = new SqlServerConnectionContext(connectionString)
            {
                ConnectionKey = connectionKey,
                DatabaseType = DatabaseType,
                Connection = connection,
                ConnectionString = connectionString,
                SchemaProvider = new SqlServerSchemaProvider(connection)
            };
            if (extraParameter != null && extraParameter.Count > 0)
            {
                foreach (var kv in extraParameter)
                {
                    // Extras are copied into the case-insensitive dictionary, so of two keys
                    // differing only by case, the later one wins.
                    context.ExtraProperties[kv.Key] = kv.Value;
                }
            }
            return context;
        }

        public IReadOnlyDictionary<string, string> GetConnectionProperties(string connectionString)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            // 检查是否包含 Encrypt 参数（不区分大小写）
            bool encryptExists = false;
            foreach (var keyObj in builder)
            {
                if (keyObj is KeyValuePair<string, object> kv)
                {
                    // The keyword is matched regardless of case.
                    if (string.Equals(kv.Key, "encrypt", StringComparison.OrdinalIgnoreCase))
                    {
                        encryptExists = true;
                        break;
                    }
                }
            }

            // 如果不存在，将 Encrypt 设置为 false
            if (!encryptExists)
            {
                builder.Encrypt = false;
            }

            var properties = new Dictionary<string, string>();
            // Each key the builder lists is copied along with its value converted to text.
            foreach (string key in builder.Keys)
            {
                properties[key] = builder[key].ToString();
            }
            return properties;
        }

        public async Task<IReadOnlyList<string>> GetDatabasesAsync(
            string connectionString,
            IDictionary<string, object> extraParameter,
            CancellationToken cancellationToken)
        {
            // A separate connection and schema provider are created just for this query.
            var connection = new SqlConnection(connectionString);
            var schemaProvider = new SqlServerSchemaProvider(connection);
            var databases = await schemaProvider.GetDatabasesAsync(cancellationToken);
            var databasesList = new List<string>();
            // A null or empty result yields an empty list rather than null.
            if (databases != null && databases.Count > 0)
            {
                var databaseNames = databases.Select(x => x.Name).ToList();
                // Names use the default string ordering. For example, tempdb, master, model
                // becomes master, model, tempdb.
                databaseNames.Sort();
                databasesList.AddRange(databaseNames);
            }
            return databasesList;
        }
    }
}
