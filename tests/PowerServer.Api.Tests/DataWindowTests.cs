using Xunit;
using static PowerServer.Api.Tests.ApiHost;

namespace PowerServer.Api.Tests;

/// <summary>
/// The application's DataWindow d_srv_pond on PostgreSQL: retrieved with its argument and updated;
/// a select's syntax described; a merged request and a SQL preview run in the same transaction.
/// </summary>
public class DataWindowTests
{
    private const string Db = "PostgreSql";

    public DataWindowTests()
    {
        Database.Execute(Db, "drop table if exists srv_pond", "create table srv_pond (id int primary key, name varchar(40))",
            "insert into srv_pond values (1, 'Karpfen'), (2, 'Schleie'), (3, 'Hecht')");
    }

    [Fact]
    public async Task RetrieveWithArgumentAndUpdate()
    {
        var on = await ConnectAsync(Db);

        var retrieved = Ok(await CallAsync("RetrieveWithParm", on, 1, new { retrieves = new[] { new { retrieveid = "pond", dataobject = "d_srv_pond", arguments = new[] { new object[] { 0, "minid", 1, 1 } } } } }));
        var rows = retrieved["content"]["resultsets"][0]["data"]["modelstore"]["rows"].AsArray();
        Assert.Equal(new[] { "Schleie", "Hecht" }, rows.Select(row => (string)row["columns"]["Name"][0]));

        var updated = await CallAsync("DataStoreUpdate", on, 3, new { dataobject = "d_srv_pond", data = new
        {
            // Rows in the standard row form: row id, status (3 new and modified) and each column as
            // [original, state, current]; a row of the delete buffer is deleted.
            primaryrows = "[[4,3,[[null,1,4],[null,1,\"Zander\"]]]]",
            deleterows = "[[1,0,[[1,0,1],[\"Karpfen\",0,\"Karpfen\"]]]]",
        } });
        Ok(updated);
        // The reply tells what was written: the rows touched, the UpdateEnd event's counts
        // (inserted, updated, deleted) and the buffers sent back.
        Assert.Equal(2, (int)updated["header"][7]);
        Assert.Equal("[1,0,1]", updated["content"]["event"]["UpdateEnd"].ToJsonString());
        Assert.Single(updated["content"]["resultsets"].AsArray());
        Assert.Equal("Schleie,Hecht,Zander", Database.Column(Db, "select name from srv_pond order by id"));
    }

    [Fact]
    public async Task ReportRetrieve_CountsItsRows()
    {
        var on = await ConnectAsync(Db);

        // A report's retrieve; its properties: retrieve id, row count, ...
        var retrieved = Ok(await CallAsync("RetrieveWithParm", on, 1, new { retrieves = new[] { new { retrieveid = "pond", dataobject = "d_srv_pond", isreport = true, arguments = new[] { new object[] { 0, "minid", 1, 1 } } } } }));

        Assert.Equal(2, (int)retrieved["content"]["resultsets"][0]["properties"][1]);
    }

    /// <summary>
    /// On MariaDB, whose owner is the connection's database (PostgreSQL's is asked with a query of
    /// StringResolver texts): a select's tables with their keys and its columns with their types.
    /// </summary>
    [Fact]
    public async Task SyntaxFromSql_DescribesTablesAndColumns()
    {
        Database.Execute("MariaDB", "drop table if exists srv_pond", "create table srv_pond (id int primary key, name varchar(40))");
        var on = await ConnectAsync("MariaDB");

        var syntax = Ok(await CallAsync("SyntaxFromSql", on, 4, new { sql = "SELECT id, name FROM srv_pond" }));
        Assert.Contains("\"TableName\":\"srv_pond\",\"PrimaryKey\":[\"id\"]", (string)syntax["data"]["tableinfo"]);
        Assert.StartsWith("[[\"srv_pond\",\"id\",\"INT\"", (string)syntax["data"]["columninfo"]);
        Assert.Contains("[\"srv_pond\",\"name\",\"VARCHAR\",40", (string)syntax["data"]["columninfo"]);
    }

    /// <summary>
    /// With extended attributes, the table's edit settings are read from the catalog's rows of
    /// its owner (the database) and table; its columns' key flags always are.
    /// </summary>
    [Fact]
    public async Task SyntaxFromSql_WithExtendedAttributes_ReadsTheCatalogOfTheTable()
    {
        Database.Execute("MariaDB", "drop table if exists srv_pond", "create table srv_pond (id int primary key, name varchar(40))",
            "create table if not exists pbcatedt (pbt_owner varchar(64), pbt_tnam varchar(64), keycolumn varchar(64), updatewhereclause varchar(64), updtime datetime)",
            "delete from pbcatedt where pbt_tnam in ('SRV_POND', 'SRV_OTHER')",
            "insert into pbcatedt (pbt_owner, pbt_tnam, keycolumn, updatewhereclause) values ('backend_test', 'SRV_POND', 'id', 'name'), ('backend_test', 'SRV_OTHER', 'x', 'y')",
            "create table if not exists PBCATEDT (PBT_OWNER varchar(64), PBT_TNAM varchar(64), KeyColumn varchar(64), UpdateWhereClause varchar(64))",
            "delete from PBCATEDT where PBT_TNAM = 'SRV_POND'",
            "insert into PBCATEDT values ('backend_test', 'SRV_POND', 'id', 'name')");
        var on = await ConnectAsync("MariaDB");

        var syntax = Ok(await CallAsync("SyntaxFromSql", on, 4, new { sql = "SELECT id, name FROM srv_pond", getextendedattributes = true }));
        Assert.Equal("[[\"ID\"]]", (string)syntax["data"]["editstyles"]);
        Assert.Equal("[[\"NAME\"]]", (string)syntax["data"]["displayformats"]);
        // Each column's row ends with whether the catalog names it as the table's key column.
        var columns = System.Text.Json.Nodes.JsonNode.Parse((string)syntax["data"]["columninfo"]).AsArray();
        Assert.Equal(new[] { true, false }, columns.Select(row => (bool)row[12]));
    }

    [Fact]
    public async Task MergedRequestAndSqlPreview()
    {
        var on = await ConnectAsync(Db);
        Database.Execute(Db, "drop table if exists srv_fish", "create table srv_fish (id int primary key, name varchar(40), photo bytea)");

        // A merged request's header: version, type, continue-on-error, application, namespace, session;
        // each part's: type, transaction id and name.
        var merged = await PostAsync("MergeRequest", new
        {
            header = new object[] { Protocol, 99, 0, App, "srv", on.Session },
            requests = new object[]
            {
                new { header = new object[] { 12, on.Transaction, "sqlca" }, content = Sql(nameof(SrvFish.Insert), new object[] { "id", 1, 5 }, new object[] { "name", 2, "Barsch" }) },
                new { header = new object[] { 34, on.Transaction, "sqlca" }, content = Sql(nameof(SrvFish.SelectOne), new object[] { "id", 1, 5 }) },
            },
        });
        Assert.Equal(0, (int)merged["header"][2]);
        Assert.Equal("[[\"Barsch\"]]", merged["responses"][1]["content"]["resultsets"]["data"].ToJsonString());

        Ok(await CallAsync("SqlPreview", on, 40, new { tablename = "srv_fish", isprocedure = false, action = 4, sqlstatements = new[] { new object[] { "UPDATE srv_fish SET name = 'Flussbarsch' WHERE id = 5" } } }));
        Assert.Equal("Flussbarsch", Database.Column(Db, "select name from srv_fish"));
    }

    [Fact]
    public async Task MergedRequest_ContinuingOnError_RunsThePartsAfterAFailure()
    {
        var on = await ConnectAsync(Db);
        Database.Execute(Db, "drop table if exists srv_fish", "create table srv_fish (id int primary key, name varchar(40), photo bytea)",
            "insert into srv_fish (id, name) values (5, 'Barsch')");

        // Continue-on-error 1: the part after the one that fails still runs.
        var merged = await PostAsync("MergeRequest", new
        {
            header = new object[] { Protocol, 99, 1, App, "srv", on.Session },
            requests = new object[]
            {
                new { header = new object[] { 34, on.Transaction, "sqlca" }, content = Sql(nameof(SrvFish.Bad)) },
                new { header = new object[] { 34, on.Transaction, "sqlca" }, content = Sql(nameof(SrvFish.SelectOne), new object[] { "id", 1, 5 }) },
            },
        });

        Assert.Equal("[[\"Barsch\"]]", merged["responses"][1]["content"]["resultsets"]["data"].ToJsonString());
    }
}
