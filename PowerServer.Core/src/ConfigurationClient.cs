/*
 * Forwards application, connection-group, connection and transaction-mapping operations to a
 * single configuration provider that is held for the object's lifetime. Most methods pass straight
 * through to it. The two single-item lookups instead load the whole list through the list methods
 * and pick a match in memory. The connection-list method first swaps a blank group name for a
 * default one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(IPowerServerConfigurationClient))]
internal sealed class ConfigurationClient : IPowerServerConfigurationClient
{
    /// <summary>
    /// Never null after construction, so no member checks it before calling through.
    /// </summary>
    private readonly IPowerServerConfigurationProvider _provider;

    public ConfigurationClient(IServiceProvider provider)
    {
        // If no provider is registered in the container, an EmptyConfigurationProvider is used, so
        // every call still reaches a provider instead of failing on a null reference.
        _provider = provider.GetService<IPowerServerConfigurationProvider>() ?? new EmptyConfigurationProvider();
    }

    public Task<IEnumerable<ApplicationConfigurationItem>> GetApplicationsAsync(CancellationToken cancellationToken = default) => _provider.GetApplicationsAsync(cancellationToken);
    /// <summary>
    /// Loads every application and returns the first whose ApplicationName equals name by ordinal,
    /// case-sensitive comparison; with duplicate names the earlier one in the provider's order
    /// wins, and no match throws InvalidOperationException rather than returning null.
    /// </summary>
    public async Task<ApplicationConfigurationItem> GetApplicationAsync(string name, CancellationToken cancellationToken = default)
    {
        var apps = await GetApplicationsAsync(cancellationToken);
        var app = apps.FirstOrDefault(a => a.ApplicationName == name);
        if (app is null)
            throw new InvalidOperationException($"Application with name '{name}' not found.");
        return app;
    }
    public Task<ConfigurationUpdateResult> AddApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken = default) => _provider.AddApplicationAsync(item, cancellationToken);
    public Task<ConfigurationUpdateResult> EditApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken = default) => _provider.EditApplicationAsync(item, cancellationToken);
    public Task<ConfigurationUpdateResult> RemoveApplicationAsync(string name, CancellationToken cancellationToken = default) => _provider.RemoveApplicationAsync(name, cancellationToken);

    public Task<IEnumerable<ConnectionConfigurationGroup>> GetConnectionsAsync(CancellationToken cancellationToken = default) => _provider.GetConnectionsAsync(cancellationToken);
    public Task<IEnumerable<ConnectionConfigurationItem>> GetConnectionsAsync(string group, CancellationToken cancellationToken = default)
    {
        // A null, empty or whitespace-only group such as "  " is replaced by a resolved default
        // group name before it reaches the provider.
        if(string.IsNullOrWhiteSpace(group))
        {
            group = StringResolver.Resolve(-1034315220);
        }
        return _provider.GetConnectionsAsync(group, cancellationToken);
    }
    /// <summary>
    /// Goes through the overload above, so a blank group is defaulted here too; the match is on
    /// CacheName, and a missing connection throws instead of returning null.
    /// </summary>
    public async Task<ConnectionConfigurationItem> GetConnectionAsync(string group, string name, CancellationToken cancellationToken = default)
    {
        var connections = await GetConnectionsAsync(group, cancellationToken);
        var conn = connections.FirstOrDefault(a => a.CacheName == name);
        if (conn is null)
            throw new InvalidOperationException($"Connection with name '{name}' not found.");
        return conn;
    }
    public Task<ConfigurationUpdateResult> AddConnectionAsync(string group, ConnectionConfigurationItem item, CancellationToken cancellationToken = default) => _provider.AddConnectionAsync(group , item, cancellationToken);
    public Task<ConfigurationUpdateResult> AddConnectionAsync(string group, IEnumerable<ConnectionConfigurationItem> items, CancellationToken cancellationToken = default) => _provider.AddConnectionAsync(group, items, cancellationToken);
    /// <summary>
    /// Group names go to the provider unchanged here and on the other write paths; only the list
    /// lookup applies the blank-name default.
    /// </summary>
    public Task<ConfigurationUpdateResult> AddGroupConnectionAsync(string currentGroup, string group, CancellationToken cancellationToken = default) => _provider.AddGroupConnectionAsync(currentGroup, group, cancellationToken);
    public Task<ConfigurationUpdateResult> EditConnectionAsync(string group, ConnectionConfigurationItem item, CancellationToken cancellationToken = default) => _provider.EditConnectionAsync(group, item, cancellationToken);
    public Task<ConfigurationUpdateResult> RemoveConnectionAsync(string group, string name, CancellationToken cancellationToken = default) => _provider.RemoveConnectionAsync(group, name, cancellationToken);
    public Task<ConfigurationUpdateResult> RemoveGroupConnectionAsync(string name, CancellationToken cancellationToken = default) => _provider.RemoveGroupConnectionAsync(name, cancellationToken);
    /// <summary>
    /// The transaction-mapping methods map onto the provider's AddTransactionAsync,
    /// EditTransactionAsync and RemoveTransactionAsync.
    /// </summary>
    public Task<ConfigurationUpdateResult> AddTransactionMappingAsync(string app, string name, TransactionConfiguration item, CancellationToken cancellationToken = default) => _provider.AddTransactionAsync(app, name, item, cancellationToken);
    public Task<ConfigurationUpdateResult> EditTransactionMappingAsync(string app, string name, TransactionConfiguration item, CancellationToken cancellationToken = default) => _provider.EditTransactionAsync(app, name, item, cancellationToken);
    public Task<ConfigurationUpdateResult> RemoveTransactionMappingAsync(string app, string name, CancellationToken cancellationToken = default) => _provider.RemoveTransactionAsync(app, name, cancellationToken);
}
