/*
 * Wires MySQL support: the connection string becomes one options object shared by the type mapper
 * and the data context, alongside a MySQL helper.
 */
using RalmeLia.Data.MySql;

namespace PowerServer.NetBuild.DWExport;

class DbMySqlProvider : DbProvider
{
    public DbMySqlProvider(string connectionString)
    {
        var contextOptions = new MySqlDataContextOptions(connectionString);
        TypeMapper = new MySqlTypeMapper(contextOptions);
        Helper = new MySqlGenerationHelper();
        DataContext = new MySqlDataContext(contextOptions);
    }
}
