/*
 * Turns a database type name into a configured provider by exact, case-sensitive match on names
 * such as "SqlServer" or "DB2", passing the connection string to the chosen constructor.
 */
namespace PowerServer.NetBuild.DWExport;

class DbProviderFactory
{        
    public static IDbProvider GetDbProvider(string dbType, string connectionString)
    {
        switch (dbType)
        {
            case "SqlServer":
                return new DbSqlServerProvider(connectionString);
            case "OdbcSA":
                return new DbOdbcSAProvider(connectionString);
            case "OdbcASE":
                return new DbOdbcAseProvider(connectionString);
            case "PostgreSql":
                return new DbPostgreSqlProvider(connectionString);
            case "Oracle":
                return new DbOracleProvider(connectionString);
            case "MySql":
                return new DbMySqlProvider(connectionString);
            case "Informix":
                return new DbInformixProvider(connectionString);
            case "OdbcHana":
                return new DbOdbcHanaProvider(connectionString);
            case "DB2":
                return new DbDB2Provider(connectionString);
            // Any other name, including another casing or null, returns null, so callers must
            // check the result before use.
            default:
                return null;
        }
    }
}
