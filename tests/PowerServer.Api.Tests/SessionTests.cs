using System.Text.Json.Nodes;
using Xunit;
using static PowerServer.Api.Tests.ApiHost;

namespace PowerServer.Api.Tests;

/// <summary>
/// Sessions, the door to every job: created, ended, and an unknown or ended one refused.
/// </summary>
public class SessionTests
{
    [Fact]
    public async Task CreateAndDestroySession_AndAnEndedSessionIsRefused()
    {
        var session = await CreateSessionAsync();
        Assert.True(Guid.TryParse(session, out _));

        Ok(await PostAsync("DestroySession", new { header = new object[] { Protocol, session, 31, App, "srv" }, session }));

        var refused = await CallAsync("TestConnection", (session, null), 7, ConnectContent("PostgreSql", ""));
        Assert.False((bool)refused["data"]["issuccess"]);
        Assert.NotEqual(0, (int)refused["header"][2]);
    }

    [Fact]
    public async Task AnApplicationAddedToAppConfigJson_OpensASession()
    {
        // Application pond added to the server's AppConfig.json, the file UpdateProjectConfig writes.
        var file = Path.Combine(AppContext.BaseDirectory, "AppConfig", "AppConfig.json");
        var config = JsonNode.Parse(File.ReadAllText(file));
        config["Applications"]["pond"] = JsonNode.Parse("""{"CloudTransactions": {"sqlca": {"CacheName": "PostgreSql"}}}""");
        File.WriteAllText(file, config.ToJsonString());

        // The server reads the file again a moment after it changes.
        JsonNode created = null;
        for (var i = 0; i < 50 && (bool?)created?["data"]?["issuccess"] != true; i++)
        {
            await Task.Delay(100);
            created = await PostAsync("CreateSession", new { header = new object[] { Protocol, null, 31, "pond", "srv" }, content = new { applicationname = "pond", securestring = "srv-secret" } });
        }
        Assert.True((bool?)created["data"]?["issuccess"], created.ToJsonString());
    }

    [Fact]
    public async Task UnknownSession_IsRefused()
    {
        var refused = await CallAsync("SelectWithParm", (Guid.NewGuid().ToString(), null), 11, Sql(nameof(SrvFish.Select), new object[] { "id", 1, 1 }));

        Assert.False((bool)refused["data"]["issuccess"]);
        Assert.NotEqual(0, (int)refused["header"][2]);
        Assert.False(string.IsNullOrEmpty((string)refused["header"][3]));
    }
}
