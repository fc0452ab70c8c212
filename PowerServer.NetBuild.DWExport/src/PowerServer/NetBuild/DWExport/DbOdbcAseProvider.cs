/*
 * Wires the OdbcAse provider: one options object from the connection string feeds both the type
 * mapper and the data context, plus its SQL helper.
 */
using RalmeLia.Data.Odbc;

namespace PowerServer.NetBuild.DWExport;

class DbOdbcAseProvider : DbProvider
{
    public DbOdbcAseProvider(string connectionString)
    {
        var contextOptions = new OdbcAseDataContextOptions(connectionString);
        TypeMapper = new OdbcAseTypeMapper(contextOptions);
        Helper = new OdbcAseSqlGenerationHelper();
        DataContext = new OdbcAseDataContext(contextOptions);
    }
}
