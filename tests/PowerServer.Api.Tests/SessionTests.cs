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
    public async Task UnknownSession_IsRefused()
    {
        var refused = await CallAsync("SelectWithParm", (Guid.NewGuid().ToString(), null), 11, Sql(nameof(SrvFish.Select), new object[] { "id", 1, 1 }));

        Assert.False((bool)refused["data"]["issuccess"]);
        Assert.NotEqual(0, (int)refused["header"][2]);
        Assert.False(string.IsNullOrEmpty((string)refused["header"][3]));
    }
}
