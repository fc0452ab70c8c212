/*
 * SQL Server provider. Its type mapper is built without the options object, which only feeds the
 * data context.
 */
using RalmeLia.Data.SqlServer;

namespace PowerServer.NetBuild.DWExport;

class DbSqlServerProvider : DbProvider
{
    public DbSqlServerProvider(string connectionString)
    {
        var contextOptions = new SqlServerDataContextOptions(connectionString);
        TypeMapper = new SqlServerTypeMapper();
        Helper = new SqlServerSqlGenerationHelper();
        DataContext = new SqlServerDataContext(contextOptions);
    }
}
