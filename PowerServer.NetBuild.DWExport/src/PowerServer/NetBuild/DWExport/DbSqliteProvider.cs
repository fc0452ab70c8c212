/*
 * SQLite provider: the connection string becomes one options object shared by the type mapper and
 * the data context, alongside a SQLite helper.
 */
using RalmeLia.Data.Sqlite;

namespace PowerServer.NetBuild.DWExport;

class DbSqliteProvider : DbProvider
{
    public DbSqliteProvider(string connectionString)
    {
        var contextOptions = new SqliteDataContextOptions(connectionString);
        TypeMapper = new SqliteTypeMapper(contextOptions);
        Helper = new SqliteSqlGenerationHelper();
        DataContext = new SqliteDataContext(contextOptions);
    }
}
