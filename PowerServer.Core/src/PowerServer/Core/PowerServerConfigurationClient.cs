/*
 * Two asynchronous interfaces for reading and changing application, transaction and connection
 * configuration. Applications are keyed by appName, transactions by appName with transName, and
 * connections by cacheGroup with cacheName. Every change returns a ConfigurationUpdateResult, and
 * every call takes a CancellationToken. The client interface repeats the provider's operations,
 * naming the transaction ones TransactionMapping, and adds GetApplicationAsync and
 * GetConnectionAsync to fetch a single item.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace PowerServer.Core
{
    /// <summary>
    /// The provider has no single-item getters, so reading one application or connection through it
    /// means filtering the full list.
    /// </summary>
    public interface IPowerServerConfigurationProvider
    {
        Task<IEnumerable<ApplicationConfigurationItem>> GetApplicationsAsync(CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> AddApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken);
        /// <summary>
        /// Edit takes only the item, so the application to change must be identified by data inside
        /// it.
        /// </summary>
        Task<ConfigurationUpdateResult> EditApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> RemoveApplicationAsync(string appName, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> AddTransactionAsync(string appName, string transName, TransactionConfiguration item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> EditTransactionAsync(string appName, string transName, TransactionConfiguration item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> RemoveTransactionAsync(string appName, string transName, CancellationToken cancellationToken);
        /// <summary>
        /// Without a group the connections come back grouped, while the overload that takes
        /// cacheGroup returns items rather than groups.
        /// </summary>
        Task<IEnumerable<ConnectionConfigurationGroup>> GetConnectionsAsync(CancellationToken cancellationToken);
        Task<IEnumerable<ConnectionConfigurationItem>> GetConnectionsAsync(string cacheGroup, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> AddConnectionAsync(string cacheGroup, ConnectionConfigurationItem item, CancellationToken cancellationToken);
        /// <summary>
        /// The batch overload returns one ConfigurationUpdateResult for all the items, not one per
        /// item.
        /// </summary>
        Task<ConfigurationUpdateResult> AddConnectionAsync(string cacheGroup, IEnumerable<ConnectionConfigurationItem> items, CancellationToken cancellationToken);
        /// <summary>
        /// Takes no connection items, only cacheGroup and a copyFrom name.
        /// </summary>
        Task<ConfigurationUpdateResult> AddGroupConnectionAsync(string cacheGroup, string copyFrom, CancellationToken cancellationToken);
        /// <summary>
        /// Names the group but not the cacheName, so the item has to identify the connection,
        /// whereas RemoveConnectionAsync takes cacheName directly.
        /// </summary>
        Task<ConfigurationUpdateResult> EditConnectionAsync(string cacheGroup, ConnectionConfigurationItem item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> RemoveConnectionAsync(string cacheGroup, string cacheName, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> RemoveGroupConnectionAsync(string cacheGroup, CancellationToken cancellationToken);
    }

    /// <summary>
    /// The client has 17 members against the provider's 15, and its two extra getters each return
    /// one ApplicationConfigurationItem or ConnectionConfigurationItem.
    /// </summary>
    public interface IPowerServerConfigurationClient
    {
        Task<ApplicationConfigurationItem> GetApplicationAsync(string appName, CancellationToken cancellationToken);
        Task<IEnumerable<ApplicationConfigurationItem>> GetApplicationsAsync(CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> AddApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> EditApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> RemoveApplicationAsync(string appName, CancellationToken cancellationToken);
        /// <summary>
        /// The argument lists match the provider's AddTransactionAsync, EditTransactionAsync and
        /// RemoveTransactionAsync, and only the names differ.
        /// </summary>
        Task<ConfigurationUpdateResult> AddTransactionMappingAsync(string appName, string transName, TransactionConfiguration item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> EditTransactionMappingAsync(string appName, string transName, TransactionConfiguration item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> RemoveTransactionMappingAsync(string appName, string transName, CancellationToken cancellationToken);
        Task<IEnumerable<ConnectionConfigurationGroup>> GetConnectionsAsync(CancellationToken cancellationToken);
        Task<IEnumerable<ConnectionConfigurationItem>> GetConnectionsAsync(string cacheGroup, CancellationToken cancellationToken);
        /// <summary>
        /// Fetching one connection needs both cacheGroup and cacheName, the same pair
        /// RemoveConnectionAsync uses.
        /// </summary>
        Task<ConnectionConfigurationItem> GetConnectionAsync(string cacheGroup, string cacheName, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> AddConnectionAsync(string cacheGroup, ConnectionConfigurationItem item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> AddConnectionAsync(string cacheGroup, IEnumerable<ConnectionConfigurationItem> items, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> AddGroupConnectionAsync(string cacheGroup, string copyFrom, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> EditConnectionAsync(string cacheGroup, ConnectionConfigurationItem item, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> RemoveConnectionAsync(string cacheGroup, string cacheName, CancellationToken cancellationToken);
        Task<ConfigurationUpdateResult> RemoveGroupConnectionAsync(string cacheGroup, CancellationToken cancellationToken);
    }
}
