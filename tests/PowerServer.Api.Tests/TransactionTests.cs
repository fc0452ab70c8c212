using Xunit;
using static PowerServer.Api.Tests.ApiHost;

namespace PowerServer.Api.Tests;

/// <summary>
/// A client's transaction on each database of AppConfig: connect, test the connection, commit,
/// rollback, disconnect; a statement the database refuses comes back with the driver's message.
/// </summary>
public class TransactionTests
{
    [Theory]
    [InlineData("PostgreSql")]
    [InlineData("MariaDB")]
    public async Task Transaction_CommitKeepsRollbackUndoes(string database)
    {
        // The table is rebuilt on each database at every run, so the row check below sees only
        // this test's rows.
        Database.Execute(database, "drop table if exists srv_fish", "create table srv_fish (id int primary key, name varchar(40))");
        // LongConnection=1 holds one transaction across requests. Without it each request commits
        // on its own, and the rollback would undo nothing.
        var on = await ConnectAsync(database, "LongConnection=1");
        Ok(await CallAsync("TestConnection", (on.Session, null), 7, ConnectContent(database, "")));

        Ok(await CallAsync("InsertWithParm", on, 12, Sql(nameof(SrvFish.Insert), new object[] { "id", 1, 1 }, new object[] { "name", 2, "Hecht" })));
        // The rollback undoes row 1, and the commit keeps row 2, so only id 2 remains.
        Ok(await CallAsync("RollbackAndCreateTransaction", on, 10));
        Ok(await CallAsync("InsertWithParm", on, 12, Sql(nameof(SrvFish.Insert), new object[] { "id", 1, 2 }, new object[] { "name", 2, "Zander" })));
        Ok(await CallAsync("CommitAndCreateTransaction", on, 9));
        Assert.Equal("2", Database.Column(database, "select id from srv_fish"));

        var refused = await CallAsync("SelectWithParm", on, 11, Sql(nameof(SrvFish.Bad)));
        // The database's refusal comes back with -1 in header entry 4 and the driver's message in
        // entry 6.
        Assert.Equal(-1, (int)refused["header"][4]);
        Assert.Contains(database == "MariaDB" ? "You have an error in your SQL syntax" : "syntax error at or near \"SELEC\"", (string)refused["header"][6]);

        Ok(await CallAsync("Disconnect", on, 8));
        // After Disconnect, the transaction can no longer be committed.
        Assert.False((bool)(await CallAsync("CommitAndCreateTransaction", on, 9))["data"]["issuccess"]);
    }
}
