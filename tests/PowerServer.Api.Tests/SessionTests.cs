using System.IO.Compression;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Tools.Sdk;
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
        // A created session is named by a GUID.
        Assert.True(Guid.TryParse(session, out _));

        // The session is named both in the header and in the body.
        Ok(await PostAsync("DestroySession", new { header = new object[] { Protocol, session, 31, App, "srv" }, session }));

        // Any call on an ended session fails: issuccess is false and header entry 2 holds a
        // non-zero code.
        var refused = await CallAsync("TestConnection", (session, null), 7, ConnectContent("PostgreSql", ""));
        Assert.False((bool)refused["data"]["issuccess"]);
        Assert.NotEqual(0, (int)refused["header"][2]);
    }

    [Fact]
    public async Task AnApplicationWrittenByUpdateProjectConfig_OpensASession()
    {
        // UpdateProjectConfig's service writes application pond into the server's AppConfig.json, as
        // into a generated solution's UserExtensions, whose build copies the file beside the server.
        var file = Path.Combine(AppContext.BaseDirectory, "AppConfig", "AppConfig.json");
        // The file is read before the service writes it, so the finally block can put it back even
        // if the update throws. Other tests then see the configuration unchanged.
        var original = File.ReadAllText(file);
        var tools = new ServiceBuilder();
        tools.Services.AddLogging();
        // The update service is registered from its assembly, loaded by name, which must sit
        // beside the test output.
        tools.AddServices(Assembly.Load("PowerServer.NetBuild.UpdateConfiguration"));
        try
        {
            Assert.True(await tools.Build().GetRequiredService<IUpdateConfigurationService>().UpdateConfigAsync(new UpdateConfigurationOptions
            {
                SolutionDirectory = AppContext.BaseDirectory, UserExtensionsProjectDirectory = AppContext.BaseDirectory,
                ApplicationName = "pond", IsUpdateDBConfig = true,
                DBConfig = """{"ActiveEnvironment": "Pond", "Environments": {"Pond": {"Connections": [{"Type": "PostgreSql", "CacheName": "Pond", "ConnectionString": "Host=127.0.0.1;Port=5432;Database=backend_test;Username=backend;Password=backend"}], "Transactions": [{"TransactionName": "sqlca", "CacheName": "Pond"}]}}}""",
            }, CancellationToken.None));

            // The server reads the file again a moment after it changes.
            JsonNode created = null;
            // Up to 50 tries, 100 ms apart (about 5 seconds), stopping at the first successful
            // reply. A missing field keeps the loop going.
            for (var i = 0; i < 50 && (bool?)created?["data"]?["issuccess"] != true; i++)
            {
                await Task.Delay(100);
                created = await PostAsync("CreateSession", new { header = new object[] { Protocol, null, 31, "pond", "srv" }, content = new { applicationname = "pond", securestring = "srv-secret" } });
            }
            // The last reply is the failure message. The loop always runs once, so created is set
            // here.
            Assert.True((bool?)created["data"]?["issuccess"], created.ToJsonString());
        }
        finally
        {
            File.WriteAllText(file, original);
        }
    }

    [Fact]
    public async Task CreateSession_ForAClientAcceptingBrotli_IsAnsweredCompressed()
    {
        // A client that accepts Brotli, as browsers do.
        var request = new HttpRequestMessage(HttpMethod.Post, "/api/ServerApi/CreateSession")
        {
            Content = JsonContent.Create(new { header = new object[] { Protocol, null, 31, App, "srv" }, content = new { applicationname = App, securestring = "srv-secret" } }),
            Headers = { AcceptEncoding = { new("br") } },
        };

        // The body is decoded by hand below. This only works if ClientAsync's client leaves it
        // compressed; a client that decompresses on its own drops the Content-Encoding header.
        var response = await (await ClientAsync()).SendAsync(request);

        Assert.Equal("br", Assert.Single(response.Content.Headers.ContentEncoding));
        using var reader = new StreamReader(new BrotliStream(await response.Content.ReadAsStreamAsync(), CompressionMode.Decompress));
        Assert.True((bool)JsonNode.Parse(await reader.ReadToEndAsync())["data"]["issuccess"]);
    }

    [Fact]
    public async Task UnknownSession_IsRefused()
    {
        // A fresh GUID names no session the server has opened.
        var refused = await CallAsync("SelectWithParm", (Guid.NewGuid().ToString(), null), 11, Sql(nameof(SrvFish.Select), new object[] { "id", 1, 1 }));

        Assert.False((bool)refused["data"]["issuccess"]);
        Assert.NotEqual(0, (int)refused["header"][2]);
        // The refusal also carries an error text in header entry 3.
        Assert.False(string.IsNullOrEmpty((string)refused["header"][3]));
    }
}
