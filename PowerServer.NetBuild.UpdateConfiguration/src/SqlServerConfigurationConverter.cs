/*
 * Turns a SqlServer connection string into a ConnectionConfiguration. The Convert override parses
 * the pairs itself, adds a default encrypt entry when none is present, and then runs the
 * ConvertItem override on each pair against the shared _connectionCache. Some keys are recorded
 * only for non-default values. Encrypt and trust server certificate go to SecurityOptions, and the
 * rest go to OtherOptions. No default port is set.
 */
using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class SqlServerConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize a new instance of SqlServerConfigurationConverter class.
    /// </summary>
    public SqlServerConfigurationConverter()
    {
        _connectionCache.ConnectionType = DatabaseType.SqlServer;
    }

    /// <summary>
    /// Replaces the base Convert rather than calling it, so that the encrypt entry can be added
    /// before conversion. An empty connection string still yields SecurityOptions "encrypt=false".
    /// </summary>
    public override ConnectionConfiguration Convert(string connectionString)
    {
        var encryptKey = "encrypt";
        var options = ParseConnectionString(connectionString);
        // When the parsed options have no encrypt key, "false" is added, so SecurityOptions always
        // carries an encrypt entry.
        if (!options.ContainsKey(encryptKey))
        {
            options.Add(encryptKey, "false");
        }

        foreach (var option in options)
        {
            ConvertItem(option.Key, option.Value);
        }

        return _connectionCache;
    }

    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        switch (key.ToLower())
        {
            // Comma-separated host and port: "sqlhost,1433" gives Host sqlhost and Port 1433. A
            // value without a comma sets only Host, and any instance suffix stays part of the host
            // text.
            case "data source":
                ParseDataSource(value);
                break;
            case "user id":
                _connectionCache.UserID = value;
                break;
            case "password":
                _connectionCache.Password = value;
                break;
            case "initial catalog":
                _connectionCache.Database = value;
                break;
            case "pooling":
                ConvertEnablePooling(value);
                break;
            case "min pool size":
                ConvertMinPoolSize(value);
                break;
            case "max pool size":
                ConvertMaxPoolSize(value);
                break;
            case "connect timeout":
                ConvertConnectionTimeout(value);
                break;
            case "connection lifetime":
                ConvertConnectionLifetime(value);
                break;
            // Only true, sspi or yes, in any case, are recorded. False or no values are dropped
            // entirely, not written to OtherOptions.
            case "integrated security":
                if ("true".Equals(value, StringComparison.OrdinalIgnoreCase)
                    || "sspi".Equals(value, StringComparison.OrdinalIgnoreCase)
                    || "yes".Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    ConvertOtherOptions(key, value);
                }
                break;
            // Both spellings are accepted, and the option is kept only when it is true.
            case "multiple active result sets":
            case "multipleactiveresultsets":
                if ("true".Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    ConvertOtherOptions(key, value);
                }
                break;
            // NotSpecified is skipped, and any other authentication mode is passed through to
            // OtherOptions.
            case "authentication":
                if (!"NotSpecified".Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    ConvertOtherOptions(key, value);
                }
                break;
            case "encrypt":
                ConvertSecurityOptions(key, value);
                break;
            case "trust server certificate":
                ConvertSecurityOptions(key, value);
                break;
            // Any unmatched key, including DynamicConnection after the base call has applied it,
            // is appended to OtherOptions.
            default:
                ConvertOtherOptions(key, value);
                break;
        }
    }

    /// <summary>
    /// Reads the data source value by splitting on commas, with empty pieces removed. A non-numeric
    /// second piece leaves Port unset.
    /// </summary>
    protected void ParseDataSource(string datasource)
    {
        var entries = datasource.Split(',', StringSplitOptions.RemoveEmptyEntries);

        if (entries.Length > 0)
        {
            _connectionCache.Host = entries[0];
        }

        if (entries.Length > 1)
        {
            if (int.TryParse(entries[1], out var port))
            {
                _connectionCache.Port = port;
            }
        }
    }
}
