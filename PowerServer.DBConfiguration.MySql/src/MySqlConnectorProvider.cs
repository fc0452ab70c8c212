/*
 * Adds MySQL support to the configuration tool. It turns property dictionaries into connection
 * strings and back, builds connection contexts, lists the databases on a server, and checks for or
 * installs the MySql.Data driver. BuildConnectionString and GetConnectionProperties are the two
 * directions of one mapping, and both go through MySqlConnectionStringBuilder.
 * GetPropertiesDefaultValue is the base table for the reverse direction. BuildDbConnectionContext
 * and GetDatabasesAsync each create their own MySqlConnection from the string and pass it to a
 * MySqlSchemaProvider, while Check and InstallDBDrive use the same package name, target framework
 * and version.
 */
using Microsoft.Extensions.DependencyInjection;
using MySql.Data.MySqlClient;
using PowerServer.Tools.Sdk;
using System.Reflection;

namespace PowerServer.DBConfiguration.MySql
{
    [DBConfigProvider(DATABASETYPE, ServiceLifetime.Singleton, Order = 2)]
    internal class MySqlConnectorProvider : IDbConnectorProvider, IDbConnectorVerification
    {
        private const string DATABASETYPE = "MySql";

        /// <summary>
        /// Gets the database type.
        /// </summary>
        public string DatabaseType => DATABASETYPE;
        /// <summary>
        /// Returns a new case-insensitive dictionary on each call, so callers can change it freely,
        /// and keys such as "MinPoolSize" and "minpoolsize" find the same entry. Values are
        /// strings, with null for options that have no default text.
        /// </summary>
        public static Dictionary<string, string> GetPropertiesDefaultValue() => new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"PipeName","MYSQL"},
            {"Compress","False"},
            {"AllowBatch","True" },
            {"Logging","False" },
            {"SharedMemoryName","MYSQL" },
            {"DefaultCommandTimeout","30" },
            {"ConnectionTimeout","15" },
            {"AllowLoadLocalInfile","False" },
            {"PersistSecurityInfo","False" },
            {"IntegratedSecurity","False" },
            {"AllowPublicKeyRetrieval","False" },
            {"AllowZeroDatetime","False" },
            {"ConvertZeroDatetime","False" },
            {"UseUsageAdvisor","False" },
            {"ProcedureCacheSize","25" },
            {"UsePerformanceMonitor","False" },
            {"IgnorePrepare","True" },
            {"AutoEnlist","True" },
            {"IncludeSecurityAsserts","False" },
            {"RespectBinaryFlags","True" },
            {"TreatTinyAsBoolean","True" },
            {"AllowUserVariables","False" },
            {"InteractiveSession","False" },
            {"FunctionsReturnString","False" },
            {"UseAffectedRows","False" },
            {"OldGuids","False" },
            {"SqlServerMode","False" },
            {"TableCaching","False" },
            {"DefaultTableCacheAge","60" },
            {"CheckParameters","True" },
            {"Replication","False" },
            {"ExceptionInterceptors",null },
            {"CommandInterceptors",null },
            {"ConnectionLifetime","0" },
            {"Pooling","True" },
            {"minpoolsize","0" },
            {"maxpoolsize","100" },
            {"ConnectionReset","False" },
            {"CacheServerProperties","False" },
            {"TreatBlobsAsUTF8","False" },
            {"BlobAsUTF8IncludePattern","" },
            {"BlobAsUTF8ExcludePattern","" },
            {"UseDefaultCommandTimeoutForEF","False" },
            {"Server","" },
            {"Database","" },
            {"protocol","Socket" },
            {"Port","3306" },
            {"dns-srv","False" },
            {"User ID","" },
            {"Password","" },
            {"CertificateFile",null },
            {"CertificatePassword",null },
            {"CertificateStoreLocation","None" },
            {"CertificateThumbprint",null },
            {"SslMode","None" },
            {"TLSversion",null },
            {"SslKey",null },
            {"SslCert",null },
            {"SslCa",null },
            {"SSHHostName","" },
            {"SSHPort","22" },
            {"SSHUserName","" },
            {"SSHPassword","" },
            {"SSHKeyFile","" },
            {"SSHPassphrase","" },
            {"KeepAlive","0" },
            {"CharacterSet","" }

        };


        /// <summary>
        /// 生成连接字符串.
        /// </summary>
        /// <param name="connectionProperties"></param>
        public string BuildConnectionString(IDictionary<string, string> connectionProperties)
        {
            var builder = new MySqlConnectionStringBuilder();
            foreach (var item in connectionProperties)
            {
                // Keys the builder does not recognize are skipped without error, so they never
                // reach the generated string.
                if (builder.ContainsKey(item.Key))
                {
                    // A value is written only when it differs from what the builder already
                    // reports. For example, if the builder reports "3306" for Port, passing "3306"
                    // writes nothing, so unchanged options stay out of the result. A null value is
                    // also skipped when the builder reports null.
                    if (builder[item.Key]?.ToString() != item.Value)
                    {
                        builder[item.Key] = item.Value;
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Builds a <see cref="IDbConnectionContext"/>.
        /// </summary>
        /// <param name="connectionKey">The connection key.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="extraParameter">The extra parameter </param>
        public IDbConnectionContext BuildDbConnectionContext(string connectionKey, string connectionString, IDictionary<string, object> extraParameter)
        {
            // The connection is created but not opened here, and the schema provider built below
            // receives this same instance.
            var connection = new MySqlConnection(connectionString);

            var context = new MySqlConnectionContext(connectionString)
            {
                ConnectionKey = connectionKey,
                DatabaseType = DatabaseType,
                Connection = connection,
                ConnectionString = connectionString,
                SchemaProvider = new MySqlSchemaProvider(connection),
            };

            // Null or empty extra parameters leave ExtraProperties empty. Entries are copied with
            // the indexer into a case-insensitive dictionary, so keys that differ only in case
            // overwrite each other and the last one wins. GetConnectionPropertyValue checks the
            // connection string first, so an extra key that the builder also knows is never
            // returned from ExtraProperties.
            if (extraParameter != null && extraParameter.Count > 0)
            {
                foreach (var item in extraParameter)
                {
                    context.ExtraProperties[item.Key] = item.Value;
                }
            }

            return context;
        }

        public IReadOnlyDictionary<string, string> GetConnectionProperties(string connectionString)
        {
            // Starts from the default table so the result carries every listed option even when
            // the connection string sets only a few of them. An empty or whitespace string returns
            // the defaults unchanged.
            Dictionary<string, string> connectionProperties = GetPropertiesDefaultValue();
            if (!string.IsNullOrWhiteSpace(connectionString))
            {
                MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(connectionString);
                foreach (var item in builder.Keys.OfType<string>())
                {
                    // A builder key missing from the default table is added with the value the
                    // builder reports for it.
                    if (!connectionProperties.TryGetValue(item, out var current) || current != builder[item]?.ToString())
                    {
                        // Because the table is case-insensitive, a builder key that differs from a
                        // default key only in case replaces that entry's value instead of adding a
                        // second entry.
                        connectionProperties[item] = builder[item]?.ToString();
                    }
                }
            }

            return connectionProperties;
        }

        public async Task<IReadOnlyList<string>> GetDatabasesAsync(string connectionString, IDictionary<string, object> extraParameter, CancellationToken cancellationToken)
        {
            var schemaProvider = new MySqlSchemaProvider(new MySqlConnection(connectionString));
            var databases = await schemaProvider.GetDatabasesAsync(cancellationToken);
            List<string> result = new List<string>();
            // A null or empty list from the schema provider yields an empty result, never null.
            if (databases != null && databases.Count > 0)
            {
                List<string> dbs = databases.Select(x => x.Name).ToList();
                // Names are sorted with the default string comparer, which is culture-sensitive.
                dbs.Sort();
                result.AddRange(dbs);
            }

            return result;
        }


        public CheckResult Check()
        {
            // When the driver is not found, the result describes the package to fetch: its file,
            // folder, target framework, version and license, along with a localized prompt.
            // Otherwise only Available is set.
            if (MySqlDbAssemblyResolver.CheckInstalled() == false)
            {
                return new CheckResult()
                {
                    Available = false,
                    FileName = "MySql.Data",
                    FolderName = "mysql",
                    Platform = "netstandard2.0",
                    Version = "8.4.0",
                    LicenseUrl = Lang.MYSQL_PROVIDER_LICENSE_URL,
                    Message = string.Format(Lang.MYSQL_PROVIDER_PROMPT, $"MySql.Data.8.4.0"),
                    DownloadUrl = "https://www.nuget.org/api/v2/package/MySql.Data/8.4.0"
                };


            }

            return new CheckResult() { Available = true };


        }


        public Task<bool> InstallDBDrive(string filePath, CancellationToken cancellationToken)
        {
            DatabaseProviderInstall install = new DatabaseProviderInstall("mysql", "MySql.Data", "8.4.0", "netstandard2.0");
            // An empty or whitespace path downloads the package instead of using a local file.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return install.InstallProviderAsync("https://www.nuget.org/api/v2/package/MySql.Data/8.4.0", cancellationToken);
            }



            if (System.IO.File.Exists(filePath))
            {
                try
                {
                    // The file is accepted only when its full assembly identity, meaning name,
                    // version, culture and public key token, matches the expected string exactly.
                    // Any other build returns false and is not saved.
                    bool isRight = Assembly.LoadFrom(filePath).ToString().Equals("MySql.Data, Version=8.4.0.0, Culture=neutral, PublicKeyToken=c5687fc88969c44d");
                    if (isRight)
                    {
                        install.SaveUseAssignProvider(filePath);
                    }

                    return Task.FromResult(isRight);
                }
                catch (Exception)
                {

                    // Any failure while loading or saving is replaced with a generic exception
                    // that carries a localized message, and the original exception is not kept as
                    // its inner exception.
                    throw new Exception(Lang.MYSQL_PROVIDER_ERROR);
                }
            }

            // A non-empty path to a file that does not exist returns false without downloading
            // anything.
            return Task.FromResult(false);
        }
    }
}
