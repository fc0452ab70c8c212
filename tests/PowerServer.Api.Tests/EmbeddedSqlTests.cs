using Xunit;
using static PowerServer.Api.Tests.ApiHost;

namespace PowerServer.Api.Tests;

/// <summary>
/// The application's embedded SQL, run in a client's transaction on PostgreSQL (each request
/// commits on its own).
/// </summary>
public class EmbeddedSqlTests
{
    private const string Db = "PostgreSql";

    public EmbeddedSqlTests()
    {
        Database.Execute(Db, "drop table if exists srv_fish", "create table srv_fish (id int primary key, name varchar(40), photo bytea)",
            "insert into srv_fish values (1, 'Karpfen', '\\x010203'), (2, 'Hecht', null)");
    }

    private static object[] Arg(string name, int type, object value) => new[] { name, type, value };

    [Fact]
    public async Task InsertUpdateSelectDelete()
    {
        var on = await ConnectAsync(Db);

        Assert.Equal(1, (int)Ok(await CallAsync("InsertWithParm", on, 12, Sql(nameof(SrvFish.Insert), Arg("id", 1, 3), Arg("name", 2, "Zander"))))["header"][7]);
        Ok(await CallAsync("UpdateWithParm", on, 13, Sql(nameof(SrvFish.Update), Arg("name", 2, "Wels"), Arg("id", 1, 3))));
        Ok(await CallAsync("DeleteWithParm", on, 14, Sql(nameof(SrvFish.Delete), Arg("id", 1, 1))));

        var rows = Ok(await CallAsync("SelectWithParm", on, 11, Sql(nameof(SrvFish.Select), Arg("id", 1, 1))));
        Assert.Equal("[{\"id\":2,\"name\":\"Hecht\"},{\"id\":3,\"name\":\"Wels\"}]", rows["content"]["resultsets"]["data"].ToJsonString());
        var one = Ok(await CallAsync("SelectOneWithParm", on, 34, Sql(nameof(SrvFish.SelectOne), Arg("id", 1, 3))));
        Assert.Equal("[[\"Wels\"]]", one["content"]["resultsets"]["data"].ToJsonString());
        Assert.Equal("2,3", Database.Column(Db, "select id from srv_fish order by id"));
    }

    [Fact]
    public async Task SelectBlobAndCursor()
    {
        var on = await ConnectAsync(Db);

        var blob = Ok(await CallAsync("SelectBlobWithParm", on, 15, Sql(nameof(SrvFish.SelectBlob), Arg("id", 1, 1))));
        Assert.Equal(Convert.ToBase64String(new byte[] { 1, 2, 3 }), (string)blob["content"]);

        var cursor = Ok(await CallAsync("CursorWithParm", on, 18, Sql(nameof(SrvFish.Cursor), Arg("id", 1, 2))));
        Assert.Equal("[{\"id\":2,\"name\":\"Hecht\"}]", cursor["content"]["resultsets"]["data"].ToJsonString());
    }

    [Fact]
    public async Task ProcedureAndRpcCall()
    {
        Database.Execute(Db,
            "create or replace function srv_rename(n int, nm varchar) returns int language sql as 'update srv_fish set name = nm where id = n; select n'",
            "create or replace function srv_list(n int) returns table(id int, name varchar) language sql as 'select id, name from srv_fish where id >= n order by id'");
        var on = await ConnectAsync(Db);

        Ok(await CallAsync("StoreProcedureWithParm", on, 17, Sql(nameof(SrvFish.Rename), Arg("n", 1, 1), Arg("nm", 2, "Schuppenkarpfen"))));
        Assert.Equal(2, (int)Ok(await CallAsync("StoreProcedureReturnDataSet", on, 33, Sql(nameof(SrvFish.List), Arg("n", 1, 1))))["header"][7]);
        Ok(await CallAsync("RpcFunction", on, 29, new { functionname = "srv_rename", parameters = new[] { Arg("n", 1, 2), Arg("nm", 2, "Flusshecht") } }));

        Assert.Equal("Schuppenkarpfen,Flusshecht", Database.Column(Db, "select name from srv_fish order by id"));
    }
}
