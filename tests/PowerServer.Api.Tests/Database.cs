using System.Data.Common;
using MySql.Data.MySqlClient;
using Npgsql;

namespace PowerServer.Api.Tests;

/// <summary>
/// The test databases of tests/start-db.sh, under the cache names of ServerAPIs' AppConfig.
/// </summary>
public static class Database
{
    public static DbConnection Open(string cacheName)
    {
        DbConnection connection = cacheName == "MariaDB"
            ? new MySqlConnection("Server=127.0.0.1;Port=3306;Database=backend_test;Uid=backend;Pwd=backend")
            : new NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=backend_test;Username=backend;Password=backend");
        connection.Open();
        return connection;
    }

    public static void Execute(string cacheName, params string[] statements)
    {
        using var connection = Open(cacheName);
        foreach (var sql in statements)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// The values of a query's first column, joined by commas.
    /// </summary>
    public static string Column(string cacheName, string sql)
    {
        using var connection = Open(cacheName);
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        using var reader = command.ExecuteReader();
        var values = new List<string>();
        while (reader.Read())
        {
            values.Add(Convert.ToString(reader.GetValue(0)));
        }
        return string.Join(",", values);
    }
}
