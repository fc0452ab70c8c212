/*
 * Wires the OdbcHana provider: one options object from the connection string feeds both the type
 * mapper and the data context, plus its SQL helper.
 */
using RalmeLia.Data.Odbc;

namespace PowerServer.NetBuild.DWExport;

class DbOdbcHanaProvider : DbProvider
{
    public DbOdbcHanaProvider(string connectionString)
    {
        var contextOptions = new OdbcHanaDataContextOptions(connectionString);
        TypeMapper = new OdbcHanaTypeMapper(contextOptions);
        Helper = new OdbcHanaSqlGenerationHelper();
        DataContext = new OdbcHanaDataContext(contextOptions);
    }
}
