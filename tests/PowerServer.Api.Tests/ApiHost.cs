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
