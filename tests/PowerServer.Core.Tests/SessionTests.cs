using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace PowerServer.Core.Tests;

/// <summary>
/// Sessions, the door to every request: none is opened while the server holds no licence.
/// </summary>
public class SessionTests
{
    [Fact]
    public async Task CreateSession_IsRefusedWithoutALicence()
    {
        var sessions = CoreHost.Services.GetRequiredService<IPowerServerSessionClient>();

        var result = await sessions.CreateSessionAsync(new RequestSession
        {
            AppName = CoreHost.Application,
            Version = PowerServerConstants.PROTOCOLVERSION,
            Content = new RequestSessionContent { ApplicationName = CoreHost.Application },
        }, CancellationToken.None);

        Assert.False(result.IsSuccess);
        Assert.Null(((SessionResult3)result).SessionId);
        Assert.Equal((int)SessionErrorCode.ServerUnavailable, ((SessionResult3)result).ErrorCode);
    }
}
