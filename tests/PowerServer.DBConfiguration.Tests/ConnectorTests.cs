using System.Data.Common;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Tools.Sdk;
using Xunit;

namespace PowerServer.DBConfiguration.Tests;

/// <summary>
/// The connectors as the command line finds them: every connector assembly added to one ServiceBuilder,
/// then selected from the registry by database type. PostgreSQL and MariaDB run on loopback
/// (tests/start-db.sh).
/// </summary>
public class ConnectorTests
{
    /// <summary>
    /// The password is left empty; each test appends "backend" or "wrong".
    /// </summary>
    private const string PostgreSql = "Host=127.0.0.1;Port=5432;Database=backend_test;Username=backend;Password=";
    private const string MySql = "Server=127.0.0.1;Port=3306;Database=backend_test;User ID=backend;Password=";

    /// <summary>
    /// A new builder for every call, holding every connector assembly in the output. Single throws
    /// unless exactly one connector claims the type.
    /// </summary>
    private static IDbConnectorProvider Find(string databaseType)
    {
        var builder = new ServiceBuilder();
        foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "PowerServer.DBConfiguration.*.dll"))
        {
            builder.AddServices(System.Reflection.Assembly.LoadFrom(file));
        }
        var registry = builder.Build().GetRequiredService<IServiceRegistry>();
        return registry.Select<DBConfigProviderAttribute, IDbConnectorProvider>(a => a.DatabaseType == databaseType)
            .Single().GetService();
    }

    [Theory]
    [InlineData("PostgreSql", PostgreSql)]
    [InlineData("MySql", MySql)]
    public async Task Connects_with_the_right_password(string databaseType, string connectionString)
    {
        var provider = Find(databaseType);

        // The check applies only to providers that offer verification.
        Assert.True(provider is not IDbConnectorVerification verification || verification.Check().Available);
        Assert.Contains("backend_test", await provider.GetDatabasesAsync(connectionString + "backend", null, default));
    }

    [Theory]
    [InlineData("PostgreSql", PostgreSql, "password authentication failed")]
    [InlineData("MySql", MySql, "Access denied")]
    public async Task Refuses_a_wrong_password_with_the_drivers_message(string databaseType, string connectionString, string message)
    {
        var provider = Find(databaseType);

        // Any DbException subclass is accepted, since each driver throws its own type.
        var error = await Assert.ThrowsAnyAsync<DbException>(() => provider.GetDatabasesAsync(connectionString + "wrong", null, default));
        Assert.Contains(message, error.Message);
    }

    /// <summary>
    /// In PostgreSQL the database is backend_test, holding schema hconn_t. In MySQL a schema is a
    /// database, so both are hconn_t.
    /// </summary>
    [Theory]
    [InlineData("PostgreSql", PostgreSql, "DROP SCHEMA IF EXISTS hconn_t CASCADE; CREATE SCHEMA hconn_t", "backend_test")]
    [InlineData("MySql", MySql, "DROP DATABASE IF EXISTS hconn_t; CREATE DATABASE hconn_t", "hconn_t")]
    public async Task Lists_the_tables_and_columns_of_a_schema(string databaseType, string connectionString, string createSchema, string database)
    {
        var context = Find(databaseType).BuildDbConnectionContext("test", connectionString + "backend", null);
        // The schema is built through the context's own connection, which is closed again before
        // the schema provider is asked.
        context.Connection.Open();
        // Dropping first lets the test run again on the same server.
        foreach (var sql in new[] { createSchema, "CREATE TABLE hconn_t.item (id int NOT NULL PRIMARY KEY, name varchar(20) DEFAULT 'x', note varchar(20))" })
        {
            using var command = context.Connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }
        context.Connection.Close();

        var tables = await context.SchemaProvider.GetTablesAsync(database, default);
        var columns = await context.SchemaProvider.GetColumnsAsync(database, "item", "hconn_t", default);

        Assert.Contains(tables, t => t.Schema == "hconn_t" && t.Name == "item");
        // Sorted by ordinal so the provider's list order does not matter. Only id is NOT NULL, and
        // only name has a default.
        Assert.Equal(["id", "name", "note"], columns.OrderBy(c => c.Ordinal).Select(c => c.Name));
        Assert.Equal([false, true, true], columns.OrderBy(c => c.Ordinal).Select(c => c.IsNullable));
        Assert.Equal("name", Assert.Single(await context.SchemaProvider.GetDefaultValueColumnsAsync(database, "item", "hconn_t", default)).Name);
    }

    [Theory]
    [InlineData("DB2")]
    [InlineData("Oracle")]
    [InlineData("SqlServer")]
    public void Finds_the_other_connectors_by_database_type(string databaseType)
    {
        // These connectors are only found and checked; no server of theirs is reached.
        var provider = Find(databaseType);

        Assert.Equal(databaseType, provider.DatabaseType);
        // The client package ships beside the program, so its driver counts as installed.
        Assert.True(provider is not IDbConnectorVerification verification || verification.Check().Available);
    }
}
