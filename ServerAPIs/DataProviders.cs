using PowerServer.Core;
using RalmeLia.Data;
using RalmeLia.Data.MySql;
using RalmeLia.Data.PostgreSql;

namespace ServerAPIs;

/// <summary>
/// Makes the data contexts of the PostgreSQL connections of AppConfig.
/// </summary>
[DataProvider(DatabaseType.PostgreSql)]
public class PostgreSqlDataProvider : DataProvider
{
    public override DataContext Create(string connectionString)
        => new PostgreSqlDataContext(new PostgreSqlDataContextOptions(connectionString));
}

/// <summary>
/// Makes the data contexts of the MySQL (MariaDB) connections of AppConfig.
/// </summary>
[DataProvider(DatabaseType.MySql)]
public class MySqlDataProvider : DataProvider
{
    public override DataContext Create(string connectionString)
        => new MySqlDataContext(new MySqlDataContextOptions(connectionString));
}
