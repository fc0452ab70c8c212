/*
 * Runs queries, model saves, routines, schema reads and SQL errors against live local servers
 * through each provider's data context. ProvItem and ProvIdentItem are the mapped models: Table
 * gives the table name, Key marks the key column and Identity marks a generated one. Most tests
 * begin with OpenWithTable, which rebuilds prov_item with three rows and the prov_add function, so
 * each test starts from the same data. Both ODBC keys use the OdbcSqlAnywhere context, told apart
 * only by the driver in the connection string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalmeLia.Data;
using RalmeLia.Data.MySql;
using RalmeLia.Data.Odbc;
using RalmeLia.Data.PostgreSql;
using RalmeLia.Data.SqlServer;
using Xunit;

namespace RalmeLia.Data.Providers.Tests;

[Table("prov_item")]
public class ProvItem
{
    [Key]
    public int Id { get; set; }

    public string Name { get; set; }

    public decimal Price { get; set; }
}

[Table("prov_ident")]
public class ProvIdentItem
{
    [Key]
    [Identity]
    public int Id { get; set; }

    public string Name { get; set; }
}

/// <summary>
/// The providers with a server here, each through its own data context: PostgreSQL (Npgsql),
/// MariaDB (MySql.Data), ODBC to both, and SQL Server (SqlClient) through the stand-in of
/// stubs/SqlServer on 127.0.0.1:1433, which runs its statements on PostgreSQL. The servers come from
/// tests/start-db.sh.
/// </summary>
public class ServerProviderTests
{
    private const string PgConnection = "Host=127.0.0.1;Port=5432;Database=backend_test;Username=backend;Password=backend";
    private const string MySqlConnection = "Server=127.0.0.1;Port=3306;Database=backend_test;Uid=backend;Pwd=backend;SslMode=Disabled";
    private const string OdbcPgConnection = "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=backend_test;Uid=backend;Pwd=backend";
    private const string SqlServerConnection = "Server=127.0.0.1,1433;Database=backend_test;User ID=backend;Password=backend;Encrypt=False";
    private const string OdbcMariaDbConnection = "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=backend_test;User=backend;Password=backend";

    /// <summary>
    /// An unknown key, such as "odbc-mariadb", falls to the ODBC context with the MariaDB driver.
    /// </summary>
    private static DataContext Open(string provider) => provider switch
    {
        "pg" => new PostgreSqlDataContext(new PostgreSqlDataContextOptions(PgConnection)),
        "mysql" => new MySqlDataContext(new MySqlDataContextOptions(MySqlConnection)),
        "odbc-pg" => new OdbcSqlAnywhereDataContext(new OdbcSqlAnywhereDataContextOptions(OdbcPgConnection)),
        "sqlserver" => new SqlServerDataContext(new SqlServerDataContextOptions(SqlServerConnection)),
        _ => new OdbcSqlAnywhereDataContext(new OdbcSqlAnywhereDataContextOptions(OdbcMariaDbConnection)),
    };

    // The SQL Server stand-in hands the statements to PostgreSQL.
    private static bool IsPg(string provider) => provider is "pg" or "odbc-pg" or "sqlserver";

    /// <summary>
    /// A fresh table with three rows, and the function prov_add(a, b).
    /// </summary>
    private static DataContext OpenWithTable(string provider)
    {
        var context = Open(provider);
        var sql = context.SqlExecutor;
        // Dropping the table first makes every call start from the same three rows, whatever an
        // earlier test inserted or removed.
        sql.Execute("drop table if exists prov_item");
        sql.Execute("create table prov_item (id int primary key, name varchar(40), price decimal(10,2))");
        sql.Execute("insert into prov_item (id, name, price) values (1, 'one', 1.50), (2, 'two', 2.50), (3, 'three', 3.50)");
        // PostgreSQL takes a quoted SQL-language body and can replace the function in place; the
        // other server needs a drop and then a deterministic function with a RETURN body.
        if (IsPg(provider))
        {
            sql.Execute("create or replace function prov_add(a int, b int) returns int language sql as 'select a + b'");
        }
        else
        {
            sql.Execute("drop function if exists prov_add");
            sql.Execute("create function prov_add(a int, b int) returns int deterministic return a + b");
        }
        // The caller owns the returned context and disposes it.
        return context;
    }

    [Theory]
    [InlineData("pg")]
    [InlineData("mysql")]
    [InlineData("odbc-pg")]
    [InlineData("odbc-mariadb")]
    [InlineData("sqlserver")]
    public void Select_ReadsRowsWithParameter(string provider)
    {
        using var context = OpenWithTable(provider);

        // The single value 1 binds by position to @id, so only ids 2 and 3 come back, in id order.
        var items = context.SqlExecutor.Select<ProvItem>("select id, name, price from prov_item where id > @id order by id", 1);

        Assert.Equal(new[] { 2, 3 }, items.Select(i => i.Id));
        Assert.Equal("three", items[1].Name);
        Assert.Equal(3.50m, items[1].Price);
    }

    [Theory]
    [InlineData("mysql")]
    [InlineData("sqlserver")]
    public void Select_SkipsRowsWithoutATake(string provider)
    {
        using var context = OpenWithTable(provider);
        var query = SqlBuilder.Select(new[] { "id", "name", "price" });
        query.From("prov_item").OrderByAscending("id");
        // Page(2, 1) would skip 1 and take 1; Top(-1) then drops the take, so rows 2 and 3 both
        // come back.
        query.Page(2, 1);
        query.Top(-1);

        Assert.Equal(new[] { 2, 3 }, context.SqlExecutor.Select<ProvItem>(query).Select(i => i.Id));
    }

    [Fact]
    public void MySqlUnion_MemberKeepsItsOwnOrderAndLimit()
    {
        using var context = OpenWithTable("mysql");
        var last = SqlBuilder.Select("id");
        last.From("prov_item").OrderByDescending("id");
        last.Top(1);
        var query = SqlBuilder.Select("id");
        query.From("prov_item").Where("id", SqlBinaryOperator.Equals, "1");
        query.UnionAll(last);

        // The first branch keeps id 1, and the member keeps its own top row by descending id,
        // which is 3. The ids are sorted because UNION ALL fixes no order of the branches in the
        // result.
        Assert.Equal(new[] { 1, 3 }, context.SqlExecutor.Select<ProvItem>(query).Select(i => i.Id).Order());
    }

    [Theory]
    [InlineData("pg")]
    [InlineData("mysql")]
    [InlineData("odbc-pg")]
    [InlineData("odbc-mariadb")]
    [InlineData("sqlserver")]
    public void Model_InsertUpdateDelete(string provider)
    {
        using var context = OpenWithTable(provider);
        var mapper = context.SqlModelMapper;
        // Reads every name in id order after each save, so each step checks the table itself and
        // not only the reported count.
        string Names() => string.Join(",", context.SqlExecutor.Select<ProvItem>("select id, name, price from prov_item order by id").Select(i => i.Name));

        Assert.Equal(1, mapper.TrackCreate(new ProvItem { Id = 4, Name = "four", Price = 4.25m }).SaveChanges().InsertedCount);
        Assert.Equal("one,two,three,four", Names());

        var item = context.SqlExecutor.SelectOne<ProvItem>("select id, name, price from prov_item where id = @id", 2);
        // The update is tracked from item to changed; the key Id 2 stays the same and only Name
        // differs.
        var changed = new ProvItem { Id = item.Id, Name = "TWO", Price = item.Price };
        // ODBC has no portable affected-row query, so only the native providers report counts.
        var counted = provider is "pg" or "mysql" or "sqlserver" ? 1 : 0;
        Assert.Equal(counted, mapper.TrackUpdate(item, changed).SaveChanges().ModifiedCount);
        Assert.Equal("one,TWO,three,four", Names());

        // The delete uses changed, whose key is still 2.
        Assert.Equal(counted, mapper.TrackDelete(changed).SaveChanges().DeletedCount);
        Assert.Equal("one,three,four", Names());
    }

    [Theory]
    [InlineData("pg")]
    [InlineData("mysql")]
    [InlineData("odbc-pg")]
    [InlineData("odbc-mariadb")]
    [InlineData("sqlserver")]
    public void Function_ReturnsItsResult(string provider)
    {
        using var context = OpenWithTable(provider);

        // The values bind by position to @a and @b, and the scalar is read as an int: 2 + 3 = 5.
        Assert.Equal(5, context.SqlExecutor.Scalar<int>("select prov_add(@a, @b)", 2, 3));
    }

    [Fact]
    public void SqlServerModel_InsertReadsBackItsIdentity()
    {
        using var context = Open("sqlserver");
        context.SqlExecutor.Execute("drop table if exists prov_ident");
        // The table is recreated on each run, so the identity starts at 1. Neither model sets Id,
        // so the ids 1 and 2, in tracking order, must come back from the server.
        context.SqlExecutor.Execute("create table prov_ident (id int generated by default as identity primary key, name varchar(40))");
        var first = new ProvIdentItem { Name = "one" };
        var second = new ProvIdentItem { Name = "two" };

        context.SqlModelMapper.TrackCreate(first).TrackCreate(second).SaveChanges();

        Assert.Equal((1, 2), (first.Id, second.Id));
        Assert.Equal("two", context.SqlExecutor.SelectOne<ProvIdentItem>("select id, name from prov_ident where id = @id", 2).Name);
    }

    [Fact]
    public void PostgreSqlModel_SavesTwoInsertsInOneBatch()
    {
        // OpenWithTable only resets prov_item here. Its context is disposed, and a second context
        // with BatchExecuting does the save.
        OpenWithTable("pg").Dispose();
        using var context = new PostgreSqlDataContext(new PostgreSqlDataContextOptions(PgConnection) { BatchExecuting = true });

        // Both inserts are sent in one batch and still report 2 inserted rows.
        var saved = context.SqlModelMapper.TrackCreate(new ProvItem { Id = 4, Name = "four", Price = 4.25m })
            .TrackCreate(new ProvItem { Id = 5, Name = "five", Price = 5.25m }).SaveChanges();

        Assert.Equal(2, saved.InsertedCount);
        Assert.Equal("five", context.SqlExecutor.SelectOne<ProvItem>("select id, name, price from prov_item where id = @id", 5).Name);
    }

    [Fact]
    public void MySqlProcedure_ReturnsItsOutputParameter()
    {
        using var context = Open("mysql");
        var sql = context.SqlExecutor;
        sql.Execute("drop procedure if exists prov_bump");
        sql.Execute("create procedure prov_bump(in a int, out b int) set b = a + 1");
        // The output parameter starts with no value; the procedure's result, 41 + 1 = 42, is read
        // back from it after the call.
        var output = ParamValue.Output("b", typeof(int));

        sql.ExecuteProcedure("prov_bump", ParamValue.New("a", 41), output);

        Assert.Equal(42, Convert.ToInt32(output.Value));
    }

    [Fact]
    public void MySqlProcedure_ReturnsItsDecimalInOutParameter()
    {
        using var context = Open("mysql");
        var sql = context.SqlExecutor;
        sql.Execute("drop procedure if exists prov_double");
        sql.Execute("create procedure prov_double(inout x decimal(10,2)) set x = x * 2");
        // The value 21 goes in, and the doubled value 42 comes back in the same object, since the
        // parameter is InputOutput.
        var inOut = new ParamValue("x", 21, typeof(decimal), System.Data.ParameterDirection.InputOutput, 0, 10, 2, "");

        sql.ExecuteProcedure("prov_double", inOut);

        Assert.Equal(42m, Convert.ToDecimal(inOut.Value));
    }

    [Theory]
    [InlineData("pg")]
    [InlineData("mysql")]
    [InlineData("odbc-pg")]
    [InlineData("odbc-mariadb")]
    [InlineData("sqlserver")]
    public void Schema_ListsTheTableColumns(string provider)
    {
        using var context = OpenWithTable(provider);

        // The column schema comes from the select text with an empty parameter list. Names are
        // compared lower-cased, so only their case may differ, but the CLR types must be exactly
        // int, string and decimal.
        var columns = context.AdoDbSchemaProvider.GetSqlColumnSchema("select id, name, price from prov_item", []);

        Assert.Equal(new[] { "id", "name", "price" }, columns.Select(c => c.ColumnName.ToLowerInvariant()));
        Assert.Equal(new[] { typeof(int), typeof(string), typeof(decimal) }, columns.Select(c => c.DataType));
    }

    [Theory]
    [InlineData("pg", "relation \"no_such_table\" does not exist")]
    [InlineData("mysql", "no_such_table' doesn't exist")]
    [InlineData("odbc-pg", "relation \"no_such_table\" does not exist")]
    [InlineData("odbc-mariadb", "no_such_table' doesn't exist")]
    [InlineData("sqlserver", "relation \"no_such_table\" does not exist")]
    public void SqlError_ReachesTheCallerWithTheDriverMessage(string provider, string expected)
    {
        using var context = Open(provider);

        // Any exception type is accepted, but the driver's message must reach the caller; the
        // sqlserver row expects the same text as pg.
        var error = Assert.ThrowsAny<Exception>(() => context.SqlExecutor.Select<ProvItem>("select id from no_such_table"));

        Assert.Contains(expected, error.Message);
    }

    [Theory]
    [InlineData("mysql")]
    [InlineData("odbc-mariadb")]
    public void SqlError_CarriesTheDatabaseErrorNumber(string provider)
    {
        using var context = Open(provider);

        // Here the exception must be a DbExecuteException whose SqlDbCode carries the server's
        // error number, 1146, over both the native and the ODBC route.
        var error = Assert.ThrowsAny<DbExecuteException>(() => context.SqlExecutor.Select<ProvItem>("select id from no_such_table"));

        Assert.Equal(1146, error.SqlDbCode);
    }
}
