/*
 * Registers an Oracle connector that turns property maps into connection strings and back, builds
 * connection contexts with a schema provider, lists database names, and checks for or installs the
 * managed Oracle driver. Check reports whether the driver assembly is present and, if not, which
 * package and version to fetch. InstallDBDrive then installs it either from the package feed or
 * from a local file.
 */
using Microsoft.Extensions.DependencyInjection;
using Oracle.ManagedDataAccess.Client;
using PowerServer.Tools.Sdk;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Data.Common;

namespace PowerServer.DBConfiguration.Oracle
{
    [DBConfigProviderAttribute("Oracle", ServiceLifetime.Singleton, Order = 1)]
    internal class OracleConnectorProvider : IDbConnectorProvider, IDbConnectorVerification
    {
        private const string DATABASETYPE = "Oracle";
        public OracleConnectorProvider()
        {
            Name = DATABASETYPE;
        }

        public string DatabaseType => DATABASETYPE;

        public string Name { get; }

        public string BuildConnectionString(IDictionary<string, string> connectionProperties)
        {
            // The pool limits start at 1 and 100, and matching pool entries in the input replace
            // them.
            OracleConnectionStringBuilder connectionStringBuilder = new OracleConnectionStringBuilder()
            {
                MinPoolSize = 1,
                MaxPoolSize = 100
            };
            foreach (var item in connectionProperties)
            {
                // Keys the Oracle builder does not recognize are dropped, so they never reach the
                // string; a value equal to the current one is skipped.
                if (connectionStringBuilder.ContainsKey(item.Key))
                {
                    if(connectionStringBuilder[item.Key]?.ToString() != item.Value)
                    {
                        connectionStringBuilder[item.Key] = item.Value;
                    }
                }
            }
            return connectionStringBuilder.ToString();
        }

        public IDbConnectionContext BuildDbConnectionContext(string connectionKey, string connectionString, IDictionary<string, object> extraParameter)
        {
            OracleConnection connection = new OracleConnection(connectionString);
            // The context and its schema provider share this one connection instance, which is
            // created here but not opened.
            var context = new OracleConnectionContext(connectionString)
            {
                ConnectionKey = connectionKey,
                DatabaseType = DatabaseType,
                Connection = connection,
                ConnectionString = connectionString,
                SchemaProvider = new OracleSchemaProvider(connection)
            };
            // The map is case-insensitive, so keys that differ only in case overwrite each other
            // and the later one wins.
            if(extraParameter != null && extraParameter.Count > 0)
            {
                foreach(var property in extraParameter)
                {
                    context.ExtraProperties[property.Key] = property.Value;
                }
            }
            return context;
        }

        public IReadOnlyDictionary<string, string> GetConnectionProperties(string connectionString)
        {
            var connectionStringBuilder = new OracleConnectionStringBuilder(connectionString);
            var dict = new Dictionary<string, string>();
            foreach(string key in connectionStringBuilder.Keys)
            {
                dict[key] = connectionStringBuilder[key].ToString();
            }
            return dict;
        }

        public async Task<IReadOnlyList<string>> GetDatabasesAsync(string connectionString, IDictionary<string, object> extraParameter, CancellationToken cancellationToken)
        {

            // The schema provider does the querying; names are then sorted with the default string
            // comparer, and a null or empty result gives an empty list.
            var connection = new OracleConnection(connectionString);
            OracleSchemaProvider provider = new OracleSchemaProvider(connection);
            var databases = await provider.GetDatabasesAsync(cancellationToken);
            List<string> dbNames = new List<string>();
            if (databases != null && databases.Count > 0)
            {
                var sortlist = databases.Select(x => x.Name).ToList();
                sortlist.Sort();
                dbNames.AddRange(sortlist);
            }
            return dbNames;
        }


        public CheckResult Check()
        {
            // When the driver is missing, the result names the exact package, version and target
            // platform, together with a localized prompt; otherwise only Available is set.
            bool res = OracleDbAssemblyResolver.CheckInstalled();
            if (!res)
            {
                return new CheckResult()
                {
                    Available = false,
                    FileName = "Oracle.ManagedDataAccess",
                    FolderName = "oracle",
                    Platform = "netstandard2.1",
                    Version = "3.21.140",
                    LicenseUrl = Lang.ORACLE_PROVIDER_LICENSE_URL,
                    Message = string.Format(Lang.ORACLE_PROVIDER_PROMPT, "Oracle.ManagedDataAccess.3.21.140"),
                    DownloadUrl = "https://www.nuget.org/api/v2/package/Oracle.ManagedDataAccess.Core/3.21.140"
                };
            }
            return new CheckResult()
            {
                Available = true
            };
        }

        public Task<bool> InstallDBDrive(string filePath, CancellationToken cancellationToken)
        {
            DatabaseProviderInstall install = new DatabaseProviderInstall("oracle", "Oracle.ManagedDataAccess", "3.21.140", "netstandard2.1");
            // A blank path means downloading from the package feed; a non-blank path must be an
            // existing file, or the result is false.
            if (string.IsNullOrWhiteSpace(filePath))//default nuget
            {
                return install.InstallProviderAsync("https://www.nuget.org/api/v2/package/Oracle.ManagedDataAccess.Core/3.21.140", cancellationToken);
            }
            if (File.Exists(filePath))
            {
                try
                {
                    // The file is accepted only if its full assembly name, version and public key
                    // token match exactly; only then is its path saved as the provider to use.
                    bool res = Assembly.LoadFrom(filePath).ToString().Equals("Oracle.ManagedDataAccess, Version=3.1.21.1, Culture=neutral, PublicKeyToken=89b483f429c47342");
                    if (res)
                    {
                        install.SaveUseAssignProvider(filePath);
                    }
                    return Task.FromResult(res);
                }
                catch (Exception ex)
                {
                    // Any load failure is rethrown as a generic exception with a localized
                    // message, and the original exception is not attached.
                    throw new Exception(Lang.ORACLE_PROVIDER_ERROR);
                }
            }
            return Task.FromResult(false);

        }

    }
}
