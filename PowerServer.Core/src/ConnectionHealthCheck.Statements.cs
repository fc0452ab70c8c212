using RalmeLia.Data;

internal sealed partial class ConnectionHealthCheck
{
    // A probe slower than this many milliseconds turns the check Unhealthy.
    private const long ProbeTimeWaitMs = 3000;

    /// <summary>
    /// The probe query reads the database's current time in the dialect of the context's database
    /// type; types without a known form (ODBC and the like) use the ANSI CURRENT_TIMESTAMP select.
    /// </summary>
    private static (string selectStmt, long timeWaitMs) GetSelectDbTimeStmt(IDataContextOptions options)
    {
        var selectStmt = options.DatabaseType switch
        {
            DatabaseType.SqlServer or DatabaseType.Ase or DatabaseType.SqlAnywhere => "SELECT GETDATE()",
            DatabaseType.Oracle => "SELECT SYSDATE FROM DUAL",
            DatabaseType.MySql => "SELECT NOW()",
            DatabaseType.PostgreSql => "SELECT CURRENT_TIMESTAMP",
            DatabaseType.Sqlite => "SELECT datetime('now')",
            DatabaseType.DB2 => "SELECT CURRENT TIMESTAMP FROM SYSIBM.SYSDUMMY1",
            DatabaseType.Hana => "SELECT CURRENT_TIMESTAMP FROM DUMMY",
            DatabaseType.Informix => "SELECT CURRENT FROM systables WHERE tabid = 1",
            _ => "SELECT CURRENT_TIMESTAMP",
        };

        return (selectStmt, ProbeTimeWaitMs);
    }
}
