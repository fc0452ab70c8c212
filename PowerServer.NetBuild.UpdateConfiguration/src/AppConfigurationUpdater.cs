using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Writes the database configuration (options.DBConfig) into the server's AppConfig.json: each
/// environment becomes a connection group of its converted connections, and the application
/// gets its timeouts and the transactions of the active environment. Without OverwriteConfig the
/// other applications and groups of the file are kept.
/// </summary>
internal class AppConfigurationUpdater : ConfigurationUpdaterBase
{
    private const string FILE_CONFIG_APP = "AppConfig.json";

    private readonly ILogger _logger;

    public AppConfigurationUpdater(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<AppConfigurationUpdater>();
    }

    public void Update(UpdateConfigurationOptions options)
    {
        var dbConfig = ReadDBConfig(options.DBConfig);
        var filePath = Path.Combine(options.GetUserExtensionsProjectDirectory(), DIR_APPCONFIG, FILE_CONFIG_APP);
        // An existing file must hold a json object, or AsObject throws. A missing file starts from
        // an empty object.
        var root = File.Exists(filePath) ? JsonNode.Parse(File.ReadAllText(filePath))!.AsObject() : new JsonObject();

        var connections = root[ConnectionOptions.Position] as JsonObject;
        if (connections == null || options.OverwriteConfig)
        {
            connections = new JsonObject();
            root[ConnectionOptions.Position] = connections;
        }

        foreach (var environment in dbConfig.Environments)
        {
            var group = new ConnectionGroupOptions();
            foreach (var connection in environment.Value.Connections)
            {
                var converter = ConfigurationConverterFactory.CreateConverter(connection.Type);
                group[connection.CacheName] = converter.Convert(connection.ConnectionString);
            }

            // Each environment's group is replaced whole. Connections dropped from DBConfig
            // therefore vanish from that group even without OverwriteConfig. Groups of other
            // environments stay.
            connections[environment.Key] = JsonSerializer.SerializeToNode(group, JsonOptions);
        }

        var applications = root[ApplicationOptions.Position] as JsonObject;
        if (applications == null || options.OverwriteConfig)
        {
            applications = new JsonObject();
            root[ApplicationOptions.Position] = applications;
        }

        var application = new ApplicationConfiguration { MaxSPCache = options.MaxSPCache };
        application.Session.Timeout = options.SessionTimeout;
        application.Request.Timeout = options.RequestTimeout;
        application.Transaction.Timeout = options.TransactionTimeout;
        // The match ignores case. If no environment matches, Value is null and the application
        // gets no transactions.
        var active = dbConfig.Environments
            .FirstOrDefault(x => x.Key.Equals(dbConfig.ActiveEnvironment, StringComparison.OrdinalIgnoreCase)).Value;
        foreach (var transaction in active?.Transactions ?? new List<DBConfigTransaction>())
        {
            application.CloudTransactions[transaction.TransactionName] = new TransactionConfiguration { CacheName = transaction.CacheName };
        }

        // This application's entry is replaced whole, so settings not set here are lost from it.
        applications[options.ApplicationName] = JsonSerializer.SerializeToNode(application, JsonOptions);

        // The folder is created here so that a project without an AppConfig folder can still be
        // written.
        EnsureDirectory(filePath);
        File.WriteAllText(filePath, root.ToJsonString(JsonOptions));
        _logger.LogDebug(Lang.UPDATECONFIGURATION_APPCONFIG_UPDATED, filePath);
    }
}
