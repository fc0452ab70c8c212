/// <summary>
/// Maps a client's DBMS setting to a database type and pulls out the driver name given in its DB
/// parameters.
/// </summary>
internal static class FilterHelpers
{

    /// <summary>
    /// The database type and ODBC driver a client's own transaction settings name, told by the DBMS
    /// it gives.
    /// </summary>
    public static (RalmeLia.Data.DatabaseType, string) GetDatabaseTypeAndDriver(PowerServer.Core.RequestConnectTransaction request)
    {
        // Trimmed and upper-cased so that " odbc " and "Odbc" match alike; a null DBMS becomes
        // empty and falls through to SqlServer.
        var dbms = (request.DBMS ?? string.Empty).Trim().ToUpperInvariant();
        // The structured DBParm2 driver wins. Only when it is null is Driver looked up in the raw
        // parameter string, giving empty when that has none.
        var driver = request.DBParm2?.Driver ?? (StringTruncator.ParseDbParm(request.DBParmString).TryGetValue("Driver", out var value) ? value : string.Empty);
        // Cases are tried in order, so ODBC must come before the bare O check. "ODBC" gives Odbc
        // and "O10" gives Oracle; "OLE DB" skips Oracle, matches nothing else and ends as
        // SqlServer.
        RalmeLia.Data.DatabaseType databaseType = dbms switch
        {
            _ when dbms.StartsWith("ODBC") => RalmeLia.Data.DatabaseType.Odbc,
            _ when dbms.StartsWith("O") && !dbms.StartsWith("OLE") => RalmeLia.Data.DatabaseType.Oracle,
            _ when dbms.StartsWith("PG") || dbms.Contains("POSTGRE") => RalmeLia.Data.DatabaseType.PostgreSql,
            _ when dbms.Contains("MYSQL") => RalmeLia.Data.DatabaseType.MySql,
            _ when dbms.StartsWith("IN") => RalmeLia.Data.DatabaseType.Informix,
            _ when dbms.StartsWith("DIR") || dbms.Contains("DB2") => RalmeLia.Data.DatabaseType.DB2,
            _ when dbms.StartsWith("SYC") || dbms.Contains("ASE") => RalmeLia.Data.DatabaseType.Ase,
            _ when dbms.Contains("ANYWHERE") || dbms.StartsWith("ASA") => RalmeLia.Data.DatabaseType.SqlAnywhere,
            _ when dbms.Contains("HANA") => RalmeLia.Data.DatabaseType.Hana,
            _ when dbms.Contains("SQLITE") => RalmeLia.Data.DatabaseType.Sqlite,
            _ => RalmeLia.Data.DatabaseType.SqlServer,
        };
        return (databaseType, driver);
    }
}
