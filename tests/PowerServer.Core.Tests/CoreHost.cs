using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PowerServer.Core;
using RalmeLia.Data;
using RalmeLia.Data.PostgreSql;

namespace PowerServer.Core.Tests;

/// <summary>
/// The core's container as a host builds it: the host registers its data provider, its hosting
/// service and the application configuration read from a folder, then AddPowerServerCore, whose
/// hosted service builds the core's own container. Nothing is started, so no licence work runs.
/// </summary>
public static class CoreHost
{
    public const string PgConnection = "Host=127.0.0.1;Port=5432;Database=backend_test;Username=backend;Password=backend";

    public const string Application = "p005_app";
    public const string CacheGroup = "p005_group";
    public const string CacheName = "p005_pg";
    public const string Transaction = "p005_sqlca";

    private static readonly Lazy<IServiceProvider> services = new(Build);

    public static IServiceProvider Services => services.Value;

    private static IServiceProvider Build()
    {
        // The application configuration: one application whose transaction maps to one
        // PostgreSQL connection of a cache group, in the file the core reads under its own name.
        var directory = Directory.CreateTempSubdirectory("p005_appconfig").FullName;
        File.WriteAllText(Path.Combine(directory, StringResolver.Get(-1034292823)), $$"""
            {
              "Applications": { "{{Application}}": { "CloudTransactions": { "{{Transaction}}": { "CacheName": "{{CacheName}}" } } } },
              "Connections": { "{{CacheGroup}}": { "{{CacheName}}": {
                "ConnectionType": "PostgreSql", "Host": "127.0.0.1", "Port": 5432,
                "Database": "backend_test", "UserID": "backend", "Password": "backend" } } }
            }
            """);

        var host = new HostBuilder()
            // The application's embedded SQL is looked up in the assemblies named here.
            .ConfigureAppConfiguration(configuration => configuration.AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["PowerServer:Server:AppModelsAssemblyNames:0"] = typeof(CoreHost).Assembly.GetName().Name,
            }))
            .ConfigureServices((context, services) =>
            {
                services.AddSingleton<DataProvider, PostgreSqlProvider>();
                services.AddSingleton<IPowerServerHostingService, LoopbackHosting>();
                services.AddAppConfigFromFileSystem(options =>
                {
                    options.AppConfigDirectory = directory;
                    options.HostingEnvironment = context.HostingEnvironment;
                    options.Configuration = context.Configuration;
                });
                services.AddPowerServerCore(context.Configuration);
            })
            .Build();

        // Resolving the hosted services runs the core's factory, which builds its container.
        _ = host.Services.GetServices<IHostedService>().ToList();
        return ServiceCollectionExtensions.RootServiceProvider;
    }

    /// <summary>
    /// The data provider a host's entry assembly holds for PostgreSQL.
    /// </summary>
    [DataProvider(DatabaseType.PostgreSql)]
    public sealed class PostgreSqlProvider : DataProvider
    {
        public override DataContext Create(string connectionString)
            => new PostgreSqlDataContext(new PostgreSqlDataContextOptions(connectionString));
    }

    private sealed class LoopbackHosting : IPowerServerHostingService
    {
        public string GetDisplayAddress() => "http://127.0.0.1";

        public string[] GetListenAddresses() => new[] { "http://127.0.0.1" };

        public Stream GetBootStrapData() => Stream.Null;
    }
}
