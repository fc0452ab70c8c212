/*
 * Looks up one application's configuration through the configuration client and returns the
 * connection, cache name, transaction, session or transaction-option section that callers need.
 * Every method fetches the application again rather than sharing a cached copy.
 * GetConnectionConfigurationAsync chains into GetTransactionConfigurationAsync only when no cache
 * name is supplied, then resolves the connection by group and cache name.
 */
using PowerScript.Bridge;

namespace PowerServer.Core;

public static class PowerServerConfigurationClientExtensions
{
	internal static async Task<ConnectionConfiguration> GetConnectionConfigurationAsync(this IPowerServerConfigurationClient client, string applicationName, string configName, string connectionGroup, string cacheName, CancellationToken cancellationToken = default)
	{
		// A null, empty or whitespace cache name falls back to the named transaction's own cache
		// name, so an unknown transaction throws here before any connection lookup.
		if (string.IsNullOrWhiteSpace(cacheName))
		{
			var transaction = await client.GetTransactionConfigurationAsync(applicationName, configName, cancellationToken);
			cacheName = transaction.CacheName;
		}
		var connection = await client.GetConnectionAsync(connectionGroup, cacheName, cancellationToken);
		return connection.Configuration;
	}

	internal static async Task<string> GetCacheNameAsync(this IPowerServerConfigurationClient client, string applicationName, string cacheKey, CancellationToken cancellationToken = default)
	{
		var application = await client.GetApplicationAsync(applicationName, cancellationToken);
		if (application.Configuration.CloudTransactions.TryGetValue(cacheKey, out var transaction))
		{
			return transaction.CacheName;
		}
		// An unknown key yields an empty string instead of throwing, unlike
		// GetTransactionConfigurationAsync.
		return string.Empty;
	}

	internal static async Task<TransactionConfiguration> GetTransactionConfigurationAsync(this IPowerServerConfigurationClient client, string applicationName, string transactionName, CancellationToken cancellationToken = default)
	{
		var application = await client.GetApplicationAsync(applicationName, cancellationToken);
		if (application.Configuration.CloudTransactions.TryGetValue(transactionName, out var configuration))
		{
			return configuration;
		}
		else
		{
			// A missing transaction is an error, since a connection cannot be resolved without its
			// cache name.
			throw new InvalidOperationException($"Transaction {transactionName} is not found, please configure or check again.");
		}
	}

	internal static async Task<SessionOptions> GetSessionOptionsAsync(this IPowerServerConfigurationClient client, string applicationName, CancellationToken cancellationToken)
	{
		var application = await client.GetApplicationAsync(applicationName, cancellationToken);
		return application.Configuration.Session;
	}

	internal static async Task<TransactionOptions> GetTransactionOptionsAsync(this IPowerServerConfigurationClient client, string applicationName, CancellationToken cancellationToken)
	{
		var application = await client.GetApplicationAsync(applicationName, cancellationToken);
		return application.Configuration.Transaction;
	}
}
