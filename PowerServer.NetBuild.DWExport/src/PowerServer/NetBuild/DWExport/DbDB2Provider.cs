/*
 * Configures the DB2 provider, with one options object built from the connection string shared by
 * the type mapper and the data context.
 */
using RalmeLia.Data.DB2;

namespace PowerServer.NetBuild.DWExport;

class DbDB2Provider : DbProvider
{
    public DbDB2Provider(string connectionString)
    {
        var contextOptions = new DB2DataContextOptions(connectionString);
        TypeMapper = new DB2TypeMapper(contextOptions);
        Helper = new DB2SqlGenerationHelper();
        DataContext = new DB2DataContext(contextOptions);
    }
}
