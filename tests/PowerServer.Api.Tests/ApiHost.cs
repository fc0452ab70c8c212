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

// The tests share one server, whose core keeps its services in one static container.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PowerServer.Api.Tests;

/// <summary>
/// The server as ServerAPIs' Program builds it (its settings files, ConfigurePowerServerHostDefaults
/// and its pipeline) on a test server. The test's own calls: the data providers of ServerAPIs, which
/// the program finds in the entry assembly (here the test runner); the core's hosted service, whose
/// start runs the licence check, built but not started; and the licence state set as a licensed
/// server's. The application's models are the AppModels project's, which Server.json names and
/// which no test code loads: the server loads them itself.
/// </summary>
public static class ApiHost
{
    public const string Protocol = PowerServerConstants.PROTOCOLVERSION;
    public const string App = "App";

    private static readonly Lazy<Task<HttpClient>> client = new(StartAsync);

    private static async Task<HttpClient> StartAsync()
    {
        var host = Program.CreateHostBuilder(Array.Empty<string>())
            .ConfigureWebHost(web => web.UseTestServer().ConfigureServices(services =>
            {
                services.AddSingleton<DataProvider, PostgreSqlDataProvider>();
                services.AddSingleton<DataProvider, MySqlDataProvider>();
            }))
            .Build();

        // Building the hosted services builds the core's own container; the web server's is started.
        var core = typeof(PowerServerOptions).Assembly;
        foreach (var service in host.Services.GetServices<IHostedService>().Where(s => s.GetType().Assembly != core))
        {
            await service.StartAsync(CancellationToken.None);
        }
        PowerServer.Core.ServiceCollectionExtensions.RootServiceProvider.GetRequiredService<ISettingsWriter>().Set(LicenseStatus.Normal);
        return host.GetTestClient();
    }

    /// <summary>
    /// The test server's client, for a request of the test's own making.
    /// </summary>
    public static Task<HttpClient> ClientAsync() => client.Value;

    /// <summary>
    /// A request's header: version, type, application, namespace, session, transaction id and name.
    /// </summary>
    public static object[] Header(string session, string transactionId, int type)
        => new object[] { Protocol, type, App, "srv", session, transactionId, "sqlca" };

    /// <summary>
    /// Posts a request to an action of the server API and reads its JSON reply: header (version,
    /// type, session code and text, SQL code, database code, error text, rows), content and data.
    /// </summary>
    public static async Task<JsonNode> PostAsync(string action, object body, string controller = "ServerApi")
    {
        var response = await (await client.Value).PostAsJsonAsync($"/api/{controller}/{action}", body);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{action}: {(int)response.StatusCode} {text}");
        // A plain text answer (the tamper-proof APIs') comes back as a JSON string.
        return text.Length == 0 ? null : text[0] is '{' or '[' ? JsonNode.Parse(text) : JsonValue.Create(text);
    }

    public static Task<JsonNode> CallAsync(string action, (string Session, string Transaction) on, int type, object content = null)
        => PostAsync(action, new { header = Header(on.Session, on.Transaction, type), content });

    /// <summary>
    /// The reply of a job that succeeded.
    /// </summary>
    public static JsonNode Ok(JsonNode reply)
    {
        Assert.True((bool)reply["data"]["issuccess"], reply.ToJsonString());
        return reply;
    }

    public static async Task<string> CreateSessionAsync()
    {
        var created = Ok(await PostAsync("CreateSession", new
        {
            header = new object[] { Protocol, null, 31, App, "srv" },
            content = new { applicationname = App, securestring = "srv-secret" },
        }));
        return (string)created["data"]["sessionid"];
    }

    /// <summary>
    /// The content of a connect request for a connection of AppConfig ("PostgreSql" or "MariaDB"):
    /// the client's connection values (DBMS ... DBParm, AutoCommit) in their positional form.
    /// </summary>
    public static object ConnectContent(string cacheName, string dbParm)
        => new { cachegroup = "Default", cachename = cacheName, transactionname = "sqlca", @params = JsonSerializer.Serialize(new object[] { cacheName, "", "", "", "", "", "", dbParm, false }) };

    /// <summary>
    /// A new session and a transaction of it; LongConnection=1 keeps one database transaction
    /// until commit or rollback, without it each request commits on its own.
    /// </summary>
    public static async Task<(string Session, string Transaction)> ConnectAsync(string cacheName, string dbParm = "")
    {
        var session = await CreateSessionAsync();
        var connected = Ok(await CallAsync("ConnectAndCreateTransaction", (session, null), 7, ConnectContent(cacheName, dbParm)));
        return (session, (string)connected["data"]["transactionid"]);
    }

    /// <summary>
    /// The content of an embedded SQL request: the statement of SrvFish by its SQL id, and its
    /// arguments as [name, type, value].
    /// </summary>
    public static object Sql(string sqlId, params object[][] parameters) => new { modulename = nameof(SrvFish), sqlid = sqlId, parameters };
}
