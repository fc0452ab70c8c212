/*
 * Turns an Oracle connection string into a ConnectionConfiguration through the per-pair
 * ConvertItem hook that the base Convert calls. The constructor presets port 1521 and the Oracle
 * type. A data source descriptor is searched with regular expressions for host, port and service
 * name, while separate host and port keys set those fields directly. wallet_location goes to
 * SecurityOptions, and unmatched keys go to OtherOptions.
 */
using RalmeLia.Data;
using System.Text.RegularExpressions;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class OracleConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize this instance of OracleConfigurationConverter class.
    /// </summary>
    public OracleConfigurationConverter()
    {
        _connectionCache.Port = 1521;
        _connectionCache.ConnectionType = DatabaseType.Oracle;
    }

    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        switch (key.ToLower())
        {
            // ParseDataSource overwrites Host, Port and Database even with null. So the data
            // source pair and the host or port pairs override each other in whatever order they
            // are handled.
            case "data source":
                ParseDataSource(key, value);
                break;
            case "host":
                _connectionCache.Host = value;
                break;
            case "port":
                ConvertPort(value);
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
            case "pooling":
                ConvertEnablePooling(value);
                break;
            case "min pool size":
                ConvertMinPoolSize(value);
                break;
            case "max pool size":
                ConvertMaxPoolSize(value);
                break;
            case "connection lifetime":
                ConvertConnectionLifetime(value);
                break;
            case "connection timeout":
                ConvertConnectionTimeout(value);
                break;
            case "wallet_location":
                ConvertSecurityOptions(key, value);
                break;
            default:
                ConvertOtherOptions(key, value);
                break;
        }
    }

    /// <summary>
    /// Example: (ADDRESS=(HOST=dbhost)(PORT=1522))(CONNECT_DATA=(SERVICE_NAME=orcl)) gives Host
    /// dbhost, Port 1522 and Database orcl. The patterns are case sensitive and allow at most one
    /// space before the equals sign and none after it.
    /// </summary>
    private void ParseDataSource(string key, string dataSource)
    {
        string regExpress = "[(]HOST\\s?=([0-9A-Za-z.-]+)[)]";
        _connectionCache.Host = GetMatchValue(dataSource, regExpress);

        regExpress = "[(]PORT\\s?=([0-9]+)[)]";
        string port = GetMatchValue(dataSource, regExpress);
        // A missing PORT sets Port to null, replacing the 1521 preset. A digit run too large for
        // int makes Convert.ToInt32 throw OverflowException.
        _connectionCache.Port = string.IsNullOrWhiteSpace(port) ? null : System.Convert.ToInt32(port);

        regExpress = "[(]SERVICE_NAME\\s?=([_0-9A-Za-z.-]+)[)]";
        _connectionCache.Database = GetMatchValue(dataSource, regExpress);

        // When neither a host nor a service name was found, as with a bare alias such as orclpdb,
        // the raw value is kept in OtherOptions under the data source key.
        if (!string.IsNullOrWhiteSpace(dataSource) && string.IsNullOrWhiteSpace(_connectionCache.Host) && string.IsNullOrWhiteSpace(_connectionCache.Database))
        {
            ConvertOtherOptions(key, dataSource);
        }
    }

    /// <summary>
    /// Returns the last capture group of the first match; for these one-group patterns, that is the
    /// captured value. No match returns null, and the input is searched as given, without case
    /// folding.
    /// </summary>
    private string GetMatchValue(string upperDataSource, string regExpress)
    {
        var regex = new Regex(regExpress);
        var match = regex.Match(upperDataSource);
        if (match.Success)
        {
            var count = match.Groups.Count;
            if (count > 0)
            {
                return match.Groups[count - 1].Value;
            }
        }

        return null;
    }
}
