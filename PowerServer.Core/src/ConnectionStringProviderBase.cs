/// <summary>
/// Builds connection strings from a configuration, from a holder, or from both; the derived
/// providers only tag a database type.
/// </summary>
internal abstract class ConnectionStringProviderBase : DatabaseProvider
{
    /// <summary>
    /// Writes each configured value under the keyword that KeywordsOf gives for the connection
    /// type, and skips blank values so the builder gets no empty entries. For example, PostgreSql
    /// with host db1 and port 5432 sets the Host keyword to db1 and the Port keyword to 5432.
    /// </summary>
    public virtual string BuildConnectionString(PowerServer.Core.ConnectionConfiguration connection)
    {
        var builder = new System.Data.Common.DbConnectionStringBuilder();
        var keys = KeywordsOf(connection.ConnectionType);
        // For Odbc a data source name wins, and the driver is used only when no DSN is given.
        if (connection.ConnectionType == RalmeLia.Data.DatabaseType.Odbc && !string.IsNullOrWhiteSpace(connection.OdbcName))
        {
            builder["DSN"] = connection.OdbcName;
        }
        else if (connection.ConnectionType == RalmeLia.Data.DatabaseType.Odbc)
        {
            // The driver name is wrapped in braces, so a driver X is written as Driver={X}.
            builder["Driver"] = "{" + connection.OdbcDriver + "}";
        }
        // SQL Server and Oracle name the host and port in one value; the others take them apart.
        if (keys.Port is null && !string.IsNullOrWhiteSpace(connection.Host))
        {
            // SQL Server joins host and port with a comma and the other combined types use a
            // colon, so host h with port 1433 gives h,1433 and with port 1521 gives h:1521.
            // Without a port, the host goes in alone.
            builder[keys.Host] = connection.Port is null ? connection.Host
                : connection.ConnectionType == RalmeLia.Data.DatabaseType.SqlServer ? $"{connection.Host},{connection.Port}" : $"{connection.Host}:{connection.Port}";
        }
        else if (!string.IsNullOrWhiteSpace(connection.Host))
        {
            builder[keys.Host] = connection.Host;
            // The port goes under its own keyword only when one is configured.
            if (connection.Port is not null) builder[keys.Port] = connection.Port;
        }
        // Oracle adds the database to the host value instead of using its own keyword. For
        // example, h:1521 with database ORCL becomes h:1521/ORCL. A blank database leaves the host
        // as it is.
        if (connection.ConnectionType == RalmeLia.Data.DatabaseType.Oracle && !string.IsNullOrWhiteSpace(connection.Database))
        {
            builder[keys.Host] = $"{builder[keys.Host]}/{connection.Database}";
        }
        else if (!string.IsNullOrWhiteSpace(connection.Database)) builder[keys.Database] = connection.Database;
        if (!string.IsNullOrWhiteSpace(connection.UserID)) builder[keys.User] = connection.UserID;
        if (!string.IsNullOrWhiteSpace(connection.Password)) builder[keys.Password] = connection.Password;
        // Extra options are appended after the built string, so they come last.
        return Append(builder.ConnectionString, connection.OtherOptions);
    }

    /// <summary>
    /// A connect string the client gave wins over the configuration.
    /// </summary>
    public virtual string BuildConnectionString(PowerServer.Core.ConnectionConfiguration connection, ConnectionHolder connectionHolder)
    {
        // The null-conditional chain sends a missing holder, or a holder with no parameter object,
        // back to the configuration overload.
        var connectString = connectionHolder?.GetDBParm()?.ConnectString;
        return string.IsNullOrWhiteSpace(connectString) ? BuildConnectionString(connection) : connectString;
    }

    public virtual string BuildConnectionString(ConnectionHolder connectionHolder)
    {
        // Unlike the two-argument overload, this one dereferences the holder and its parameters
        // directly, so both must be present.
        var dbParm = connectionHolder.GetDBParm();
        if (!string.IsNullOrWhiteSpace(dbParm.ConnectString))
        {
            return dbParm.ConnectString;
        }
        // Without a connect string, a configuration is built from the holder. The database type
        // comes from the single DatabaseTypeAttribute on the concrete provider, or the default
        // when there is none or more than one. The host falls back to DataSource, a port of zero
        // or less counts as absent, and the provider string is appended at the end.
        return Append(BuildConnectionString(new PowerServer.Core.ConnectionConfiguration
        {
            ConnectionType = GetType().GetCustomAttributes(typeof(DatabaseTypeAttribute), false) is [DatabaseTypeAttribute attribute] ? attribute.DatabaseType : default,
            Host = string.IsNullOrWhiteSpace(dbParm.Host) ? dbParm.DataSource : dbParm.Host,
            Port = dbParm.Port > 0 ? dbParm.Port : null,
            Database = dbParm.DataBase,
            OdbcDriver = dbParm.Driver,
        }), dbParm.ProviderString);
    }

    /// <summary>
    /// Adds options after a semicolon, with leading and trailing semicolons trimmed from them. For
    /// example, a=1 and ;b=2; give a=1;b=2. Blank options return the string unchanged.
    /// </summary>
    private static string Append(string connectionString, string options)
    {
        return string.IsNullOrWhiteSpace(options) ? connectionString : $"{connectionString};{options.Trim(';')}";
    }

    /// <summary>
    /// The keywords each client package reads; a null port keyword means the port goes with the host.
    /// </summary>
    private static (string Host, string Port, string Database, string User, string Password) KeywordsOf(RalmeLia.Data.DatabaseType databaseType) => databaseType switch
    {
        RalmeLia.Data.DatabaseType.SqlServer => ("Data Source", null, "Initial Catalog", "User ID", "Password"),
        RalmeLia.Data.DatabaseType.Oracle => ("Data Source", null, null, "User Id", "Password"),
        RalmeLia.Data.DatabaseType.Sqlite => ("Data Source", null, "Data Source", null, "Password"),
        RalmeLia.Data.DatabaseType.PostgreSql => ("Host", "Port", "Database", "Username", "Password"),
        RalmeLia.Data.DatabaseType.DB2 => ("Server", null, "Database", "UID", "PWD"),
        RalmeLia.Data.DatabaseType.Informix => ("Server", null, "Database", "UID", "PWD"),
        RalmeLia.Data.DatabaseType.Odbc or RalmeLia.Data.DatabaseType.Ase or RalmeLia.Data.DatabaseType.SqlAnywhere or RalmeLia.Data.DatabaseType.Hana => ("Server", "Port", "Database", "UID", "PWD"),
        _ => ("Server", "Port", "Database", "Uid", "Pwd"),
    };

    protected ConnectionStringProviderBase()
    {
    }
}
