/*
 * Turns an Ase connection string into a ConnectionConfiguration. The base Convert splits the
 * string into key/value pairs and calls the ConvertItem override once per pair. Each branch writes
 * a field of the shared _connectionCache, which Convert returns at the end. The constructor fixes
 * ConnectionType to Ase and sets no default port, so Port stays null unless a Port or DataSource
 * pair supplies one. Keys that match no branch are dropped rather than collected in OtherOptions.
 */
using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Convert a sapne connecting string to a connection configuration object.
/// </summary>
internal class AseConfigurationConverter : ConfigurationConverterBase
{
    /// <summary>
    /// Initialize a new instance of AseConfigurationConverter class.
    /// </summary>
    public AseConfigurationConverter()
    {
        _connectionCache.ConnectionType = DatabaseType.Ase;
    }

    /// <summary>
    /// The base call runs first so that a DynamicConnection pair is applied. Every comparison below
    /// ignores case, so port and PORT both reach the Port branch, and each branch returns once it
    /// has matched.
    /// </summary>
    protected override void ConvertItem(string key, string value)
    {
        base.ConvertItem(key, value);

        // Port and DataSource both write Port, so whichever pair is handled later wins. A
        // non-numeric value leaves the earlier port in place.
        if (key.Equals("Port", StringComparison.OrdinalIgnoreCase))
        {
            ConvertPort(value);
            return;
        }

        if (key.Equals("UserID", StringComparison.OrdinalIgnoreCase))
        {
            _connectionCache.UserID = value;
            return;
        }

        if (key.Equals("Password", StringComparison.OrdinalIgnoreCase))
        {
            _connectionCache.Password = value;
            return;
        }

        if (key.Equals("Database", StringComparison.OrdinalIgnoreCase))
        {
            _connectionCache.Database = value;
            return;
        }

        if (key.Equals("DataSource", StringComparison.OrdinalIgnoreCase))
        {
            ParseDataSource(value);
            return;
        }

        if (key.Equals("Pooling", StringComparison.OrdinalIgnoreCase))
        {
            ConvertEnablePooling(value);
            return;
        }

        if (key.Equals("Max Pool Size", StringComparison.OrdinalIgnoreCase))
        {
            ConvertMaxPoolSize(value);
            return;
        }

        if (key.Equals("Min Pool Size", StringComparison.OrdinalIgnoreCase))
        {
            ConvertMinPoolSize(value);
            return;
        }

        if (key.Equals("Connection Timeout", StringComparison.OrdinalIgnoreCase))
        {
            ConvertConnectionTimeout(value);
            return;
        }

        if (key.Equals("Connection Lifetime", StringComparison.OrdinalIgnoreCase))
        {
            ConvertConnectionLifetime(value);
            return;
        }

        if (key.Equals("CommandTimeout", StringComparison.OrdinalIgnoreCase))
        {
            ConvertCommandTimeout(value);
            return;
        }

        // These driver settings have no ConnectionConfiguration field of their own, so they are
        // appended to OtherOptions as key=value entries joined by semicolons, giving a string like
        // k1=v1;k2=v2.
        if (key.Equals("ClientHostName", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        if (key.Equals("ClientHostProc", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        if (key.Equals("ApplicationName", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        if (key.Equals("TextSize", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        if (key.Equals("PacketSize", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        if (key.Equals("Charset", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        if (key.Equals("AnsiNull", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        if (key.Equals("UseAseDecimal", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        if (key.Equals("EnableServerPacketSize", StringComparison.OrdinalIgnoreCase))
        {
            ConvertOtherOptions(key, value);
            return;
        }

        // Encryption and TrustedFile go to SecurityOptions instead, which is built the same
        // semicolon-joined way.
        if (key.Equals("Encryption", StringComparison.OrdinalIgnoreCase))
        {
            ConvertSecurityOptions(key, value);
            return;
        }

        if (key.Equals("TrustedFile", StringComparison.OrdinalIgnoreCase))
        {
            ConvertSecurityOptions(key, value);
        }
    }

    /// <summary>
    /// Reads a host,port pair: "dbhost,5000" sets Host to dbhost and Port to 5000. Empty pieces are
    /// removed before indexing, so ",5000" makes Host "5000" and sets no port. A non-numeric second
    /// piece leaves Port unchanged, and any pieces after the second are ignored.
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
