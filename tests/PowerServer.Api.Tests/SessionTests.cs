using Xunit;

namespace PowerServer.Api.Tests;

public class SessionTests
{
    [Fact]
    public async Task CreateAndDestroySession()
    {
        var created = await ApiHost.PostAsync("CreateSession", new
        {
            header = new object[] { ApiHost.Version, null, 31, ApiHost.App, "srv" },
            content = new { applicationname = ApiHost.App, securestring = "srv-secret" },
        });
        var sessionId = (string)created["data"]["sessionid"];
        Assert.True((bool)created["data"]["issuccess"], created.ToJsonString());

        var destroyed = await ApiHost.PostAsync("DestroySession", new { header = new object[] { ApiHost.Version, sessionId, 31, ApiHost.App, "srv" }, session = sessionId });
        Assert.Fail(destroyed.ToJsonString());
    }
}
