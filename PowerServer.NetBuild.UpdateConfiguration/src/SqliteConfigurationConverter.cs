using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class SqliteConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize a new instance of SqliteConfigurationConverter class.
    /// </summary>
    public SqliteConfigurationConverter()
    {
        // Only the data source path is mapped for SQLite. All other keys, apart from
        // DynamicConnection, are ignored.
        _connectionCache.ConnectionType = DatabaseType.Sqlite;
    }

    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        if (key.ToLower() == "data source")
        {
            // The SQLite file path is stored in Host.
            _connectionCache.Host = value;
            return;
        }
    }
}
