/*
 * Sets up Informix support: a single options object from the connection string is shared by the
 * type mapper and the data context, with an Informix SQL helper.
 */
using RalmeLia.Data.DB2;
using RalmeLia.Data.Informix;

namespace PowerServer.NetBuild.DWExport;

class DbInformixProvider : DbProvider
{
    public DbInformixProvider(string connectionString)
    {
        var contextOptions = new InformixDataContextOptions(connectionString);
        TypeMapper = new InformixTypeMapper(contextOptions);
        Helper = new InformixSqlGenerationHelper();
        DataContext = new InformixDataContext(contextOptions);
    }
}
