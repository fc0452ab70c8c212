/*
 * Turns a DB2 connection string into a ConnectionConfiguration through the per-pair ConvertItem
 * hook that the base Convert calls, writing into the shared _connectionCache. The constructor
 * fixes ConnectionType to DB2 and sets no default port. Keys are lower-cased and switched on. Any
 * key without a case, including a command timeout, is appended to OtherOptions as key=value. A
 * DynamicConnection pair is applied by the base call and is then also appended there.
 */
using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class Db2ConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize a new instance of Db2ConfigurationConverter class.
    /// </summary>
    public Db2ConfigurationConverter()
    {
        _connectionCache.ConnectionType = DatabaseType.DB2;
    }

    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        switch (key.ToLower())
        {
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
            // Only the spelling "connect timeout" is recognised here. Other spellings fall to the
            // default branch and leave ConnectionTimeout at its default.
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
    /// Splits the server value on colons: "dbhost:50000" gives Host dbhost and Port 50000. A value
    /// without a colon sets only Host, and a non-numeric port leaves Port as it was.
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
