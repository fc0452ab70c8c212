using System.Text.Json.Nodes;
using Xunit;

namespace PowerServer.Api.Tests;

public class Scratch
{
    static async Task<JsonNode> Raw(string action, object body)
    {
        var response = await (await ApiHost.ClientAsync()).PostAsync($"/api/ServerApi/{action}", System.Net.Http.Json.JsonContent.Create(body));
        var text = await response.Content.ReadAsStringAsync();
        File.AppendAllText("/tmp/scratch.txt", $"== {action} {(int)response.StatusCode}\n{text}\n");
        try { return JsonNode.Parse(text); } catch { return null; }
    }

    [Fact]
    public async Task Run()
    {
        File.WriteAllText("/tmp/scratch.txt", "");
        var created = await Raw("CreateSession", new
        {
            header = new object[] { ApiHost.Version, null, 31, ApiHost.App, "srv" },
            content = new { applicationname = ApiHost.App, securestring = "srv-secret" },
        });
        var s = (string)created["data"]["sessionid"];
        object H(string tid = null, string tname = "sqlca") => new object[] { ApiHost.Version, 7, ApiHost.App, "srv", s, tid, tname };
        var conn = await Raw("ConnectAndCreateTransaction", new { header = H(), content = new { cachegroup = "Default", cachename = "PostgreSql", transactionname = "sqlca", @params = "[\"PostgreSQL\",\"\",\"\",\"\",\"\",\"\",\"\",\"LongConnection=1\",false,\"\"]" } });
        var t = (string)conn?["data"]?["transactionid"];
        await Raw("CreateTransaction", new { header = H(), content = new { cachegroup = "Default", cachename = "PostgreSql", transactionname = "sqlca" } });
        await Raw("TestConnection", new { header = H(), content = new { cachegroup = "Default", cachename = "PostgreSql", transactionname = "sqlca" } });
        await Raw("CommitAndCreateTransaction", new { header = H(t) });
        await Raw("RollbackAndCreateTransaction", new { header = H(t) });
        await Raw("Disconnect", new { header = H(t) });
    }
}
