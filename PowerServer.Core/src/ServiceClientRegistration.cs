using PowerServer.Shared;

/// <summary>
/// Registered as the IDataContextFactory implementation.
/// </summary>
[Injection(typeof(IDataContextFactory))]
internal sealed class ServiceClientRegistration : IDataContextFactory
{
    private readonly DatabaseFactoryRegistry _factoryRegistry;
    private readonly PowerServer.Core.IPowerServerConfigurationClient _configurationClient;
    private readonly IEnumerable<PowerServer.Core.DataProvider> _dataProviders;

    public ServiceClientRegistration(DatabaseFactoryRegistry factoryRegistry, PowerServer.Core.IPowerServerConfigurationClient configurationClient, IEnumerable<PowerServer.Core.DataProvider> dataProviders)
    {
        _factoryRegistry = factoryRegistry;
        _configurationClient = configurationClient;
        _dataProviders = dataProviders;
    }

    /// <summary>
    /// A client's own settings open with the connect string of its DBParm; otherwise the
    /// configured connection named by cache group and cache name is used.
    /// </summary>
    public async Task<RalmeLia.Data.DataContext> CreateAsync(ConnectionRequest request, CancellationToken cancellationToken)
    {
        if (request.UseRequestSettings())
        {
            var dbParm = request.GetConnection();
            return CreateContext(request.GetDatabaseType(), request.GetDatabaseType() == RalmeLia.Data.DatabaseType.Odbc || !string.IsNullOrWhiteSpace(dbParm.Driver), dbParm.ConnectString);
        }

        var connection = await _configurationClient.GetConnectionAsync(request.GetCacheGroup(), request.GetCacheName(), cancellationToken);
        return Create(connection.Configuration);
    }

    /// <summary>
    /// The connection string comes from the provider registered for the configuration's database
    /// type, or the default one; the command timeout is the configuration's.
    /// </summary>
    public RalmeLia.Data.DataContext Create(PowerServer.Core.ConnectionConfiguration configuration)
    {
        var builder = (_factoryRegistry.Get(configuration.ConnectionType) ?? _factoryRegistry.Get(default)) as ConnectionStringProviderBase ?? new DefaultDatabaseProvider();
        var isOdbc = configuration.ConnectionType == RalmeLia.Data.DatabaseType.Odbc || !string.IsNullOrWhiteSpace(configuration.OdbcDriver) || !string.IsNullOrWhiteSpace(configuration.OdbcName);
        var context = CreateContext(configuration.ConnectionType, isOdbc, builder.BuildConnectionString(configuration));
        context.ContextOptions.CommandTimeout = configuration.CommandTimeout;
        return context;
    }

    /// <summary>
    /// The host's data providers make the context; a database type none of them serves throws.
    /// </summary>
    private RalmeLia.Data.DataContext CreateContext(RalmeLia.Data.DatabaseType databaseType, bool isOdbc, string connectionString)
    {
        var provider = _dataProviders.FirstOrDefault(p => p.CanCreate(databaseType, isOdbc))
            ?? throw new InvalidOperationException($"No data provider for {databaseType}{(isOdbc ? " (ODBC)" : string.Empty)}.");
        return provider.Create(connectionString);
    }
}
