/*
 * Turns an Informix connection string into a ConnectionConfiguration. The base Convert feeds each
 * parsed pair to the ConvertItem override below, which fills the shared _connectionCache. The type
 * is fixed to Informix in the constructor, and Port stays null unless the server value carries
 * one. Every unmatched key, and the DynamicConnection pair after the base call has applied it,
 * ends up in OtherOptions as a semicolon-joined key=value entry.
 */
using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class InformixConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize a new instance of InformixConfigurationConverter class.
    /// </summary>
    public InformixConfigurationConverter()
    {
        _connectionCache.ConnectionType = DatabaseType.Informix;
    }

    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        switch (key.ToLower())
        {
            // The server value holds host and port, and ParseDataSource separates them.
            case "server":
                ParseDataSource(value);
                break;
            case "database":
                _connectionCache.Database = value;
                break;
            case "user id":
                _connectionCache.UserID = value;
                break;
            case "password":
                _connectionCache.Password = value;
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
            default:
                ConvertOtherOptions(key, value);
                break;
        }
    }

    /// <summary>
    /// Colon-separated: "ifxhost:9088" gives Host ifxhost and Port 9088. Empty pieces are dropped
    /// first, so ":9088" yields Host "9088" and no port. A non-numeric port is ignored.
    /// </summary>
    protected void ParseDataSource(string datasource)
    {
        var entries = datasource.Split(':', StringSplitOptions.RemoveEmptyEntries);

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
