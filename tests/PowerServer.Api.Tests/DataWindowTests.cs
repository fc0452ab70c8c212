using Xunit;
using static PowerServer.Api.Tests.ApiHost;

namespace PowerServer.Api.Tests;

/// <summary>
/// The application's DataWindow d_srv_pond on PostgreSQL: retrieved with its argument and updated;
/// a merged request and a SQL preview run in the same transaction.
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

        var updated = await CallAsync("DataStoreUpdate", on, 3, new { dataobject = "d_srv_pond", data = new { primaryrows = "[{\"id\":4,\"name\":\"Zander\"}]" } });
        Ok(updated);
        Assert.Equal("Karpfen,Schleie,Hecht,Zander", Database.Column(Db, "select name from srv_pond order by id"));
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
}
