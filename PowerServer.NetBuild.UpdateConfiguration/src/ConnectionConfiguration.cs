using RalmeLia.Data;
using System.Text.Json.Serialization;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Assumption : All application use PowerServer needs to connect the current database.
/// <para/>
/// <example>
///     In the appsettings.json, ConnDbOption and ConnOdbcOption are all a mesh format option.
/// </example>
/// </summary>
public class ConnectionConfiguration
{
    /// <summary>
    /// MinPoolSize and ConnectionLifetime take these zero defaults implicitly, as int defaults. The
    /// other defaults are assigned explicitly below.
    /// </summary>
    public const int DefaultMinPoolSize = 0;

    public const int DefaultMaxPoolSize = 100;

    public const int DefaultConnectionTimeout = 15;

    public const int DefaultConnectionLifetime = 0;

    public const int DefaultCommandTimeout = 30;

    /// <summary>
    /// Converters overwrite these defaults only when a value parses. Otherwise the default stays in
    /// place.
    /// </summary>
    public const bool DefaultEnablePooling = true;

    /// <summary>
    /// 1. Identifier of connection: represent a specific database for mapping the database connection information, which is parsed in the connection string if it is connected to an odbc type of database.
    /// <para>
    /// In the connection string "DBMSTYPE" to parse :
    /// <list type="">
    ///     <item>"Odbc" : Odbc</item>
    ///     <item>In SqlServer : SqlServer</item>
    ///     <item>In PostgreSQL : PostgreSql</item>
    ///     <item>In MySQL : MySql</item>
    ///     <item>In Oracle : Oracle</item>
    ///     <item>In SQLite : Sqlite</item>
    ///     <item>In Informix : Informix</item>
    ///     <item>In Ase : Ase</item>
    ///     <item>In Db2 : DB2</item>
    /// </list>
    /// </para>
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public DatabaseType ConnectionType { get; set; }

    /// <summary>
    /// 2-1. Host (Odbc not supported)
    /// </summary>
    public string Host { get; set; }

    /// <summary>
    /// 2-2. Port (Odbc not supported)
    /// </summary>
    public int? Port { get; set; }

    /// <summary>
    /// 3. OdbcName : Odbc only and required.
    /// </summary>
    public string OdbcName { get; set; }

    /// <summary>
    /// 4. OdbcType : Odbc only.
    /// <para>
    /// Valid values are: "SqlAnywhere", "ASE", "Hana", default empty.
    /// </para>
    /// </summary>
    public string OdbcDriver { get; set; }

    /// <summary>
    /// 5. User : null or empty, than use OS user.
    /// </summary>
    public string UserID { get; set; }

    /// <summary>
    /// 6. Password : null or empty, than use empty.
    /// </summary>
    public string Password { get; set; }

    /// <summary>
    /// 7. Database : SqlServer and the default database not specified, than use optional and is not supported in Odbc.
    /// </summary>
    public string Database { get; set; }

    /// <summary>
    /// 8. EnablePooling : Enable pool connect.
    /// <para>
    /// Default : <see cref="DefaultEnablePooling"/>
    /// </para>
    /// </summary>
    public bool EnablePooling { get; set; } = DefaultEnablePooling;

    /// <summary>
    /// 9. MinPoolSize : The specified Minimum pool size.
    /// <para>
    /// Default : <see cref="DefaultMinPoolSize"/>
    /// </para>
    /// </summary>
    public int MinPoolSize { get; set; }

    /// <summary>
    /// 10. MaxPoolSize : The specified Maximum pool size.
    /// <para>
    /// Default : <see cref="DefaultMaxPoolSize"/>
    /// </para>
    /// </summary>
    public int MaxPoolSize { get; set; } = DefaultMaxPoolSize;

    /// <summary>
    /// 11. ConnectionTimeout : Connection timeout. (Sec)
    /// <para>
    /// Default : <see cref="DefaultConnectionTimeout"/>
    /// </para>
    /// </summary>
    public int ConnectionTimeout { get; set; } = DefaultConnectionTimeout;

    /// <summary>
    /// 12. ConnectionLifetime : Connection lifetime. (Sec)
    /// <para>
    /// Default : <see cref="DefaultConnectionLifetime"/>
    /// </para>
    /// </summary>
    public int ConnectionLifetime { get; set; }

    /// <summary>
    /// 13. CommandTimeout : Command timeout. (Sec)
    /// <para>
    /// Default : <see cref="DefaultCommandTimeout"/>
    /// </para>
    /// </summary>
    public int CommandTimeout { get; set; } = DefaultCommandTimeout;

    /// <summary>
    /// 14. OtherOptions : other options.
    /// </summary>
    public string OtherOptions { get; set; }

    /// <summary>
    /// 15. SecurityOptions : security options.
    /// </summary>
    public string SecurityOptions { get; set; }

    /// <summary>
    /// 16. DynamicConnection : dynamic connection
    /// </summary>
    public bool DynamicConnection { get; set; }
}
