using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PowerServer.Core;
using ServerAPIs;
using Xunit;

namespace PowerServer.Api.Tests;

/// <summary>
/// The server as ServerAPIs' Program builds it (its settings files, ConfigurePowerServerHostDefaults
/// and its pipeline) on a test server. The test's own calls: the data providers of ServerAPIs, which
/// the program finds in the entry assembly (here the test runner); this assembly as the application's
/// models; the core's hosted service, whose start runs the licence check, built but not started;
/// and the licence state set as a licensed server's.
/// </summary>
public static class ApiHost
{
    public const string Version = PowerServerConstants.PROTOCOLVERSION;
    public const string App = "App";

    private static readonly Lazy<Task<HttpClient>> client = new(StartAsync);

    public static Task<HttpClient> ClientAsync() => client.Value;

    private static async Task<HttpClient> StartAsync()
    {
        var host = Program.CreateHostBuilder(new[] { $"--PowerServer:Server:AppModelsAssemblyNames:0={typeof(ApiHost).Assembly.GetName().Name}" })
            .ConfigureWebHost(web => web.UseTestServer().ConfigureServices(services =>
            {
                services.AddSingleton<DataProvider, PostgreSqlDataProvider>();
                services.AddSingleton<DataProvider, MySqlDataProvider>();
            }))
            .Build();

        // Building the hosted services builds the core's own container; the core's (licence check
        // first) is left out of the start, the web server's is started.
        var core = typeof(PowerServerOptions).Assembly;
        foreach (var service in host.Services.GetServices<IHostedService>().Where(s => s.GetType().Assembly != core))
        {
            await service.StartAsync(CancellationToken.None);
        }
        PowerServer.Core.ServiceCollectionExtensions.RootServiceProvider.GetRequiredService<ISettingsWriter>().Set(LicenseStatus.Normal);
        return host.GetTestClient();
    }

    /// <summary>
    /// A request's header: version, type, application, namespace, session, transaction id and name.
    /// </summary>
    public static object[] Header(string session, string transactionId = null, int type = 0)
        => new object[] { Version, type, App, "srv", session, transactionId, "sqlca" };

    public static async Task<string> CreateSessionAsync()
    {
        var created = await PostAsync("CreateSession", new
        {
            header = new object[] { Version, null, 31, App, "srv" },
            content = new { applicationname = App, securestring = "srv-secret" },
        });
        return (string)created["data"]["sessionid"];
    }

    /// <summary>
    /// A new session and a transaction of it on a connection of AppConfig ("PostgreSql" or "MariaDB"),
    /// with the client's connection values (DBMS ... DBParm) in their positional form.
    /// </summary>
    public static async Task<(string Session, string Transaction)> ConnectAsync(string cacheName, string dbParm = "LongConnection=1")
    {
        var session = await CreateSessionAsync();
        var connected = await PostAsync("ConnectAndCreateTransaction", new
        {
            header = Header(session, type: 7),
            content = new { cachegroup = "Default", cachename = cacheName, transactionname = "sqlca", @params = JsonSerializer.Serialize(new object[] { cacheName, "", "", "", "", "", "", dbParm, false }) },
        });
        Assert.True((bool)connected["data"]["issuccess"], connected.ToJsonString());
        return (session, (string)connected["data"]["transactionid"]);
    }

    /// <summary>
    /// Posts a request to an action of the server API and reads its JSON reply.
    /// </summary>
    public static async Task<JsonNode> PostAsync(string action, object body)
    {
        var response = await (await ClientAsync()).PostAsJsonAsync($"/api/ServerApi/{action}", body);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{action}: {(int)response.StatusCode} {text}");
        return JsonNode.Parse(text);
    }
}
