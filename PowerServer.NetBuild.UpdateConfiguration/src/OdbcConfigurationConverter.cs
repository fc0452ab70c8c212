using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class OdbcConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize a new instance of OdbcConfigurationConverter class.
    /// </summary>
    public OdbcConfigurationConverter(string odbcType)
    {
        // An empty odbcType means the default driver, as mapped by ConfigurationConverterFactory.
        _connectionCache.OdbcDriver = odbcType;
        _connectionCache.ConnectionType = DatabaseType.Odbc;
    }

    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        // Only the DSN and credentials are mapped to typed fields. Host, Port and Database are
        // never set for ODBC.
        switch (key.ToLower())
        {
            case "dsn":
                _connectionCache.OdbcName = value;
                break;
            case "uid":
                _connectionCache.UserID = value;
                break;
            case "pwd":
                _connectionCache.Password = value;
                break;
            default:
                ConvertOtherOptions(key, value);
                break;
        }
    }
}
