/*
 * Turns a PostgreSql connection string into a ConnectionConfiguration. The base Convert calls the
 * ConvertItem override for every parsed pair, and the override fills the shared _connectionCache.
 * The constructor presets port 5432 and the PostgreSql type. SSL, certificate and integrated
 * security keys go to SecurityOptions, and unmatched keys go to OtherOptions.
 */
using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class PostgreSqlConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize a new instance of PostgreSqlConfigurationConverter class.
    /// </summary>
    public PostgreSqlConfigurationConverter()
    {
        // Port is 5432 unless a numeric port pair replaces it. A non-numeric value keeps the
        // preset.
        _connectionCache.Port = 5432;
        _connectionCache.ConnectionType = DatabaseType.PostgreSql;
    }

    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        switch (key.ToLower())
        {
            // The host value is stored as given. A comma-separated host list stays one string
            // here.
            case "host":
                _connectionCache.Host = value;
                break;
            case "port":
                ConvertPort(value);
                break;
            case "pooling":
                ConvertEnablePooling(value);
                break;
            // Timeout sets ConnectionTimeout, while command timeout below sets CommandTimeout. The
            // two are separate fields.
            case "timeout":
                ConvertConnectionTimeout(value);
                break;
            // Only "username" sets UserID here. A "user id" pair falls to the default branch and
            // goes to OtherOptions.
            case "username":
                _connectionCache.UserID = value;
                break;
            case "password":
                _connectionCache.Password = value;
                break;
            case "database":
                _connectionCache.Database = value;
                break;
            case "minimum pool size":
                ConvertMinPoolSize(value);
                break;
            case "maximum pool size":
                ConvertMaxPoolSize(value);
                break;
            case "command timeout":
                ConvertCommandTimeout(value);
                break;
            case "ssl mode":
                ConvertSecurityOptions(key, value);
                break;
            case "client certificate":
                ConvertSecurityOptions(key, value);
                break;
            // Integrated security is kept as a security option here, unlike the SqlServer
            // converter, which files it under OtherOptions.
            case "integrated security":
                ConvertSecurityOptions(key, value);
                break;
            case "trust server certificate":
                ConvertSecurityOptions(key, value);
                break;
            case "check certificate revocation":
                ConvertSecurityOptions(key, value);
                break;
            default:
                ConvertOtherOptions(key, value);
                break;
        }
    }
}
