/*
 * Supplies DB2 connection support, registered under the name DB2 as a singleton through
 * DBConfigProviderAttribute. DB2ConnectionProvider builds and parses connection strings and lists
 * databases. It also creates a DB2ConnectionContext that holds a DB2Connection and a
 * DB2SchemaProvider over that same connection. Check and InstallDBDrive report on and install the
 * driver, and whether it counts as installed comes from DB2DbAssemblyResolver's one-time path
 * lookup.
 */
using IBM.Data.Db2;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Tools.Sdk;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.DBConfiguration.DB2;

internal class DB2ConnectionContext : IDbConnectionContext
{
    /// <summary>
    /// Parsed once from the constructor's string. Setting ConnectionString later does not update
    /// it, so property lookups keep reflecting the original string.
    /// </summary>
    private readonly DbConnectionStringBuilder _builder;
    public string ConnectionKey { get; set; } = string.Empty;

    public string DatabaseType { get; set; } = string.Empty;

    public string ConnectionString { get; set; } = string.Empty;


    public DB2ConnectionContext(string connectionString)
    {
        _builder = new DB2ConnectionStringBuilder(connectionString);
        ExtraProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }

    public System.Data.IDbConnection Connection { get; set; }

    public IDbSchemaProvider SchemaProvider { get; set; }

    public IDictionary<string, object> ExtraProperties { get; }

    /// <summary>
    /// Connection-string keys take precedence, so a key present in both sources returns the parsed
    /// string's value. ExtraProperties keys match ignoring case, and the result is null when
    /// neither source has the key.
    /// </summary>
    public object? GetConnectionPropertyValue(string key)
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

[DBConfigProviderAttribute("DB2", ServiceLifetime.Singleton, Order = 7)]
internal class DB2ConnectionProvider : IDbConnectorProvider, IDbConnectorVerification
{
    private const string DATABASETYPE = "DB2";

    public string DatabaseType => DATABASETYPE;


    public string BuildConnectionString(IDictionary<string, string> connectionProperties)
    {
        Initialize();
        var builder = new DB2ConnectionStringBuilder();

        // Only keys the driver's builder recognizes are copied, and any other key is dropped
        // without error. A value is assigned only when it differs from the builder's current text
        // for that key.
        foreach (var kvp in connectionProperties)
        {
            if (builder.ContainsKey(kvp.Key))
            {
                if (builder[kvp.Key]?.ToString() != kvp.Value)
                {
                    builder[kvp.Key] = kvp.Value;
                }
            }
        }

        return builder.ToString();
    }

    public IDbConnectionContext BuildDbConnectionContext(string connectionKey, string connectionString, IDictionary<string, object>? extraParameter)
    {
        Initialize();
        var connection = new DB2Connection(connectionString);
        var context = new DB2ConnectionContext(connectionString)
        {
            ConnectionKey = connectionKey,
            DatabaseType = this.DatabaseType,
            Connection = connection,
            ConnectionString = connectionString,
            SchemaProvider = new DB2SchemaProvider(connection)
        };

        // Extra parameters go into the context's case-insensitive dictionary, so keys that differ
        // only in case overwrite each other and the later value wins.
        if (extraParameter != null && extraParameter.Count > 0)
        {
            foreach (var kvp in extraParameter)
            {
                context.ExtraProperties[kvp.Key] = kvp.Value;
            }
        }
        return context;
    }

    public IReadOnlyDictionary<string, string> GetConnectionProperties(string connectionString)
    {
        Initialize();
        var builder = new DB2ConnectionStringBuilder(connectionString);
        var properties = new Dictionary<string, string>();
        foreach (string key in builder.Keys)
        {
            properties[key] = builder[key].ToString();
        }

        return properties;
    }

    public async Task<IReadOnlyList<string>> GetDatabasesAsync(string connectionString, IDictionary<string, object?>? extraParameter, CancellationToken cancellationToken)
    {
        Initialize();
        // Uses a new connection of its own rather than any context's. Names come back sorted with
        // the default string comparer, and a null or empty result yields an empty list.
        var provider = new DB2SchemaProvider(new DB2Connection(connectionString));
        var databases = await provider.GetDatabasesAsync(cancellationToken);
        var results = new List<string>();
        if (databases != null && databases.Count > 0)
        {
            var properties = databases.Select(x => x.Name).ToList();
            properties.Sort();
            results.AddRange(properties);
        }
        return results;
    }

    /// <summary>
    /// Creates a driver connection-string builder and discards it; the four methods here that
    /// create driver objects call this first.
    /// </summary>
    private void Initialize()
    {
        _ = new DB2ConnectionStringBuilder();
    }

    public CheckResult Check()
    {
        // When the driver is not installed, the result carries the file, folder, platform, version
        // and download details, and the message is formatted with the name and version joined by a
        // dot.
        if (!DB2DbAssemblyResolver.CheckInstalled())
        {
            return new CheckResult
            {
                Available = false,
                FileName = DB2DbAssemblyResolver.FILENAME,
                FolderName = DB2DbAssemblyResolver.FOLDERNAME,
                Platform = DB2DbAssemblyResolver.PLATFORM,
                Version = DB2DbAssemblyResolver.VERSION,
                LicenseUrl = Lang.DB2_PROVIDER_LICENSE_URL,
                Message = string.Format(Lang.DB2_PROVIDER_PROMPT, $"{DB2DbAssemblyResolver.FILENAME}.{DB2DbAssemblyResolver.VERSION}"),
                DownloadUrl = DB2DbAssemblyResolver.DOWNLOADURL,
            };
        }
        return new CheckResult
        {
            Available = true,
        };
    }

    public Task<bool> InstallDBDrive(string? filePath, CancellationToken cancellationToken)
    {
        var installer = new DB2DatabaseProviderInstall(DB2DbAssemblyResolver.FOLDERNAME, DB2DbAssemblyResolver.FILENAME, DB2DbAssemblyResolver.VERSION, DB2DbAssemblyResolver.PLATFORM);
        // With no file path, the driver is downloaded from the package address. Otherwise the
        // given file is registered synchronously and a completed true task is returned, while any
        // exception from registering reaches the caller.
        if (string.IsNullOrWhiteSpace(filePath))
        {
            return installer.InstallProviderAsync(DB2DbAssemblyResolver.DOWNLOADURL, cancellationToken);
        }
        try
        {
            installer.SaveUseAssignProvider(filePath);
            return Task.FromResult(true);
        }
        catch (Exception)
        {
            throw;
        }
    }
}
