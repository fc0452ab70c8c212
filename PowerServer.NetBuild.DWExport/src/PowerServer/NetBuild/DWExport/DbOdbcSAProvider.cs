/*
 * Wires the OdbcSA provider from the OdbcSqlAnywhere types: one options object from the connection
 * string feeds both the type mapper and the data context.
 */
using RalmeLia.Data.Odbc;

namespace PowerServer.NetBuild.DWExport;

class DbOdbcSAProvider : DbProvider
{
    public DbOdbcSAProvider(string connectionString)
    {
        var contextOptions = new OdbcSqlAnywhereDataContextOptions(connectionString);
        TypeMapper = new OdbcSqlAnywhereTypeMapper(contextOptions);
        Helper = new OdbcSqlAnywhereSqlGenerationHelper();
        DataContext = new OdbcSqlAnywhereDataContext(contextOptions);
    }
}
