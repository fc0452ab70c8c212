using System.Collections;
using System.Data.Common;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Base class for configuration converter.
/// </summary>
internal abstract class ConfigurationConverterBase
{
    /// <summary>
    /// Connection configuration cache.
    /// </summary>
    protected readonly ConnectionConfiguration _connectionCache;

    /// <summary>
    /// Initialize a new instance of ConfigurationConverterBase class.
    /// </summary>
    protected ConfigurationConverterBase()
    {
        // Each converter instance owns one cache that Convert fills and returns, so every
        // conversion should use a new converter.
        _connectionCache = new ConnectionConfiguration();
    }

    /// <summary>
    /// Convert a sapne connecting string to a connection configuration object.
    /// </summary>
    /// <param name="connectionString">Connecting string be converted.</param>
    /// <returns></returns>
    public virtual ConnectionConfiguration Convert(string connectionString)
    {
        // A null or blank string yields no options, and the cache is returned with only its
        // constructor defaults.
        var options = ParseConnectionString(connectionString);
        foreach (var option in options)
        {
            ConvertItem(option.Key, option.Value);
        }

        // This returns the same instance on every call, so a second Convert merges into the first
        // result instead of replacing it.
        return _connectionCache;
    }

    /// <summary>
    /// Convert connection string item to a configuration item.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    protected virtual void ConvertItem(string key, string value)
    {
        // DynamicConnection is only set when the value parses as a boolean ("true" or "false", in
        // any case). Any other value leaves it false.
        if (key.Equals("DynamicConnection", StringComparison.OrdinalIgnoreCase))
        {
            if (bool.TryParse(value, out var result))
            {
                _connectionCache.DynamicConnection = result;
            }
        }
    }

    /// <summary>
    /// Convert port option.
    /// </summary>
    /// <param name="value"></param>
    protected void ConvertPort(string value)
    {
        if (int.TryParse(value, out var result))
        {
            _connectionCache.Port = result;
        }
    }

    protected void ConvertConnectionTimeout(string value)
    {
        if (int.TryParse(value, out var result))
        {
            _connectionCache.ConnectionTimeout = result;
        }
    }

    protected void ConvertConnectionLifetime(string value)
    {
        if (int.TryParse(value, out var result))
        {
            _connectionCache.ConnectionLifetime = result;
        }
    }

    protected void ConvertCommandTimeout(string value)
    {
        if (int.TryParse(value, out var result))
        {
            _connectionCache.CommandTimeout = result;
        }
    }

    /// <summary>
    /// Convert enable pooling option.
    /// </summary>
    /// <param name="value"></param>
    protected void ConvertEnablePooling(string value)
    {
        if (bool.TryParse(value, out var result))
        {
            _connectionCache.EnablePooling = result;
        }
    }

    /// <summary>
    /// Convert min pool size option.
    /// </summary>
    /// <param name="value"></param>
    protected void ConvertMinPoolSize(string value)
    {
        if (int.TryParse(value, out var result))
        {
            _connectionCache.MinPoolSize = result;
        }
    }

    /// <summary>
    /// Convert max pool size option.
    /// </summary>
    /// <param name="value"></param>
    protected void ConvertMaxPoolSize(string value)
    {
        if (int.TryParse(value, out var result))
        {
            _connectionCache.MaxPoolSize = result;
        }
    }

    /// <summary>
    /// Convert security options.
    /// </summary>
    /// <param name="key">Keyword.</param>
    /// <param name="value">Value.</param>
    protected void ConvertSecurityOptions(string key, string value)
    {
        // The first option is stored bare and later ones are joined with ";". For example,
        // "Encrypt=true" then "TrustedFile=x" gives "Encrypt=true;TrustedFile=x".
        if (!string.IsNullOrWhiteSpace(_connectionCache.SecurityOptions))
        {
            _connectionCache.SecurityOptions += ";" + $"{key}={value}";
        }
        else
        {
            _connectionCache.SecurityOptions = $"{key}={value}";
        }
    }

    /// <summary>
    /// Convert other options.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    protected void ConvertOtherOptions(string key, string value)
    {
        // This uses the same ";"-joined format as SecurityOptions. Values are not quoted, so a
        // value that contains ";" makes the combined string ambiguous.
        if (!string.IsNullOrWhiteSpace(_connectionCache.OtherOptions))
        {
            _connectionCache.OtherOptions += ";" + $"{key}={value}";
        }
        else
        {
            _connectionCache.OtherOptions = $"{key}={value}";
        }
    }

    /// <summary>
    /// Parse connection string to a dictionary.
    /// </summary>
    /// <param name="connectionString">Connection string.</param>
    /// <returns></returns>
    protected IDictionary<string, string> ParseConnectionString(string connectionString)
    {
        // Only this empty-input dictionary is case-insensitive. The parsed dictionary is built
        // with the default comparer.
        var dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        if (string.IsNullOrWhiteSpace(connectionString))
        {
            return dictionary;
        }

        return ResolveDbParmString(connectionString);
    }

    private IDictionary<string, string> ResolveDbParmString(string dbParmString)
    {
        var dictionary = new Dictionary<string, string>();

        // DbConnectionStringBuilder normalizes keys to lower case and drops duplicates, keeping
        // the last value. Malformed input throws an ArgumentException here.
        DbConnectionStringBuilder csb = new DbConnectionStringBuilder();
        csb.ConnectionString = dbParmString;

        // The builder is cast to IEnumerable so that its entries are enumerated as key/value
        // pairs.
        foreach (var item in (IEnumerable)csb)
        {
            if (item is KeyValuePair<string, object> kvp)
            {
                // A null value is stored as null, so converters may receive null values.
                dictionary.Add(kvp.Key, kvp.Value?.ToString());
            }
        }

        return dictionary;
    }
}
