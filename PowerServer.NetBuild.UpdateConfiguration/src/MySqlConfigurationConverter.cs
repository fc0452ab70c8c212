/*
 * Turns a MySql connection string into a ConnectionConfiguration. The base Convert calls the
 * ConvertItem override for each parsed pair, and the override fills the shared _connectionCache.
 * The constructor presets port 3306 and the MySql type. Lower-cased keys are switched on: core
 * settings go to dedicated fields, SSL and certificate keys go to SecurityOptions, and everything
 * else goes to OtherOptions.
 */
using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class MySqlConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize a new instance of MySqlConfigurationConverter class.
    /// </summary>
    public MySqlConfigurationConverter()
    {
        // Preset so that Port is 3306 rather than null when the string has no port pair. A later
        // numeric port value replaces it, and a non-numeric one keeps 3306.
        _connectionCache.Port = 3306;
        _connectionCache.ConnectionType = DatabaseType.MySql;
    }

    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        switch (key.ToLower())
        {
            case "port":
                ConvertPort(value);
                break;
            // The server value is stored whole as Host, with no host or port splitting, so any
            // port must come from the port key.
            case "server":
                _connectionCache.Host = value;
                break;
            case "pooling":
                ConvertEnablePooling(value);
                break;
            case "user id":
                _connectionCache.UserID = value;
                break;
            case "password":
                _connectionCache.Password = value;
                break;
            case "database":
                _connectionCache.Database = value;
                break;
            // Pool-size and timeout keys match only in these space-free spellings. A pair written
            // as "min pool size" reaches the default branch and lands in OtherOptions, while
            // MinPoolSize keeps its default.
            case "minpoolsize":
                ConvertMinPoolSize(value);
                break;
            case "maxpoolsize":
                ConvertMaxPoolSize(value);
                break;
            case "connectiontimeout":
                ConvertConnectionTimeout(value);
                break;
            case "connection lifetime":
                ConvertConnectionLifetime(value);
                break;
            case "protocol":
                ConvertOtherOptions(key, value);
                break;
            case "connectionreset":
                ConvertOtherOptions(key, value);
                break;
            // Each of these keys is appended to SecurityOptions in handling order. Two of them
            // yield a string of the form k1=v1;k2=v2.
            case "sslca":
                ConvertSecurityOptions(key, value);
                break;
            case "sslkey":
                ConvertSecurityOptions(key, value);
                break;
            case "sslmode":
                ConvertSecurityOptions(key, value);
                break;
            case "sslcert":
                ConvertSecurityOptions(key, value);
                break;
            case "tlsversion":
                ConvertSecurityOptions(key, value);
                break;
            case "certificatefile":
                ConvertSecurityOptions(key, value);
                break;
            case "certificatepassword":
                ConvertSecurityOptions(key, value);
                break;
            case "certificatethumbprint":
                ConvertSecurityOptions(key, value);
                break;
            case "includesecurityasserts":
                ConvertSecurityOptions(key, value);
                break;
            case "certificatestorelocation":
                ConvertSecurityOptions(key, value);
                break;
            default:
                ConvertOtherOptions(key, value);
                break;
        }
    }
}
