/*
 * Maps a connection-type string to a new converter for that database. CreateConverter folds any
 * type that begins with odbc, in any case, into the enum name Odbc and parses it with
 * ToConnectionType. It then returns the matching converter. For Odbc, the text after the first
 * four characters names the driver, and ToCacheOdbcType maps it to the value stored in OdbcDriver.
 * Unparseable or unhandled types throw a plain Exception.
 */
using RalmeLia.Data;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Provide methods to create a configurationConverter.
/// </summary>
internal class ConfigurationConverterFactory
{
    /// <summary>
    /// Create a configuration converter object.
    /// </summary>
    /// <param name="connType">Type of connecting string be converted.</param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public static ConfigurationConverterBase CreateConverter(string connType)
    {
        // The unmodified text is kept because connType is overwritten below, and the driver suffix
        // must come from the original value.
        var inConnType = connType;

        if (connType.StartsWith("odbc", StringComparison.OrdinalIgnoreCase))
        {
            connType = "Odbc";
        }

        var databaseType = ToConnectionType(connType);
        if (databaseType == DatabaseType.MySql)
        {
            return new MySqlConfigurationConverter();
        }

        if (databaseType == DatabaseType.Odbc)
        {
            // For "OdbcHana" the suffix is "Hana", which becomes OdbcDriver "Hana". A bare "Odbc"
            // leaves an empty suffix, which ToCacheOdbcType rejects with an exception.
            var odbcDriver = inConnType[4..];
            return new OdbcConfigurationConverter(ToCacheOdbcType(odbcDriver));
        }

        if (databaseType == DatabaseType.Oracle)
        {
            return new OracleConfigurationConverter();
        }

        if (databaseType == DatabaseType.PostgreSql)
        {
            return new PostgreSqlConfigurationConverter();
        }

        if (databaseType == DatabaseType.Sqlite)
        {
            return new SqliteConfigurationConverter();
        }

        if (databaseType == DatabaseType.SqlServer)
        {
            return new SqlServerConfigurationConverter();
        }

        if (databaseType == DatabaseType.Informix)
        {
            return new InformixConfigurationConverter();
        }

        if (databaseType == DatabaseType.Ase)
        {
            return new AseConfigurationConverter();
        }

        if (databaseType == DatabaseType.DB2)
        {
            return new Db2ConfigurationConverter();
        }

        // Reached only when the name parsed as a DatabaseType but no branch above handles it. The
        // message shows the normalised type.
        throw new Exception("Invalid database type, type: " + connType);
    }

    /// <summary>
    /// This Enum.TryParse overload is case sensitive, so "MySql" parses but "mysql" throws here.
    /// Only the odbc prefix is case-folded before this call.
    /// </summary>
    private static DatabaseType ToConnectionType(string connType)
    {
        if (Enum.TryParse(connType, out DatabaseType type))
        {
            return type;
        }

        throw new Exception("The database type did not parsed. type: " + connType);
    }

    /// <summary>
    /// Convert to identifier of the Odbc driver.
    /// </summary>
    /// <param name="odbcType">The Dirve type of Odbc.</param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    private static string ToCacheOdbcType(string odbcType)
    {
        if (string.IsNullOrEmpty(odbcType))
        {
            throw new Exception("The dirve type of Odbc is not valid.");
        }

        // The lower-cased suffix is matched, so "SA" and "sa" both give "SqlAnywhere". "unknown"
        // and any unlisted suffix give an empty driver rather than an error.
        return odbcType.ToLower() switch
        {
            "unknown" => string.Empty,
            "sa" => "SqlAnywhere",
            "ase" => "ASE",
            "hana" => "Hana",
            _ => string.Empty,
        };
    }
}
