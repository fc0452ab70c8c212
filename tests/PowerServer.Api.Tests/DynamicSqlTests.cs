using Xunit;
using static PowerServer.Api.Tests.ApiHost;

namespace PowerServer.Api.Tests;

/// <summary>
/// Dynamic SQL in each format the server API offers. The server tells a statement's kind by its
/// leading keyword, which the code names by StringResolver ids, so the statements a client sends
/// here are read as procedure calls; each format runs its call on PostgreSQL.
/// </summary>
public class DynamicSqlTests
{
    private const string Db = "PostgreSql";

    [Fact]
    public async Task EachFormat_RunsItsProcedureCall()
    {
        Database.Execute(Db, "drop table if exists srv_dyn", "create table srv_dyn (id int primary key, name varchar(40))",
            "create or replace function srv_add(n int, nm varchar) returns table(id int, name varchar) language sql as 'insert into srv_dyn values (n, nm) returning id, name'");
        var on = await ConnectAsync(Db);
        var actions = new[] { ("ImmediateExecute", 24), ("DynamicExecuteWithParm", 21), ("DynamicOpenCursor", 25), ("DynamicSqlStatement", 22), ("DynamicExecuteProcedure", 23) };

        for (var i = 0; i < actions.Length; i++)
        {
            Ok(await CallAsync(actions[i].Item1, on, actions[i].Item2, new { sqlstatements = "srv_add", parameters = new[] { new object[] { "n", 1, i + 1 }, new object[] { "nm", 2, actions[i].Item1 } } }));
        }
        Ok(await CallAsync("DynamicDescribe", on, 23, new { sqlstatements = "srv_add", parameters = new[] { new object[] { "n", 1, 9 }, new object[] { "nm", 2, "Describe" } } }));

        Assert.Equal(string.Join(",", actions.Select(a => a.Item1)), Database.Column(Db, "select name from srv_dyn order by id"));
    }
}
