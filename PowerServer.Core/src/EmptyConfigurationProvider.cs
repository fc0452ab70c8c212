/*
 * Implements the configuration provider contract with nothing behind it. Every read returns an
 * already completed task holding an empty sequence, and every add, edit or remove call throws
 * NotSupportedException. Because these methods are not async, the exception is thrown by the call
 * itself before any task exists, rather than surfacing when the returned task is awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PowerServer.Core;

/// <summary>
/// Configuration provider that holds no applications or connections and rejects changes.
/// </summary>
internal sealed class EmptyConfigurationProvider : IPowerServerConfigurationProvider
{
	/// <summary>
	/// Returns a completed task, so awaiting it never yields and no cancellation check takes place.
	/// </summary>
	public Task<IEnumerable<ApplicationConfigurationItem>> GetApplicationsAsync(CancellationToken cancellationToken)
	{
		return Task.FromResult(Enumerable.Empty<ApplicationConfigurationItem>());
	}

	/// <summary>
	/// Throws for any argument, including null, without reading it; the same holds for each
	/// mutating method below.
	/// </summary>
	public Task<ConfigurationUpdateResult> AddApplicationAsync(ApplicationConfigurationItem application, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	public Task<ConfigurationUpdateResult> EditApplicationAsync(ApplicationConfigurationItem application, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	public Task<ConfigurationUpdateResult> RemoveApplicationAsync(string applicationName, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	/// <summary>
	/// Reports no connection groups, which matches the per-group overload returning nothing for
	/// every name.
	/// </summary>
	public Task<IEnumerable<ConnectionConfigurationGroup>> GetConnectionsAsync(CancellationToken cancellationToken)
	{
		return Task.FromResult(Enumerable.Empty<ConnectionConfigurationGroup>());
	}

	/// <summary>
	/// The group name is ignored, so any name, known or not, yields the same empty list.
	/// </summary>
	public Task<IEnumerable<ConnectionConfigurationItem>> GetConnectionsAsync(string groupName, CancellationToken cancellationToken)
	{
		return Task.FromResult(Enumerable.Empty<ConnectionConfigurationItem>());
	}

	public Task<ConfigurationUpdateResult> AddConnectionAsync(string groupName, ConnectionConfigurationItem connection, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	/// <summary>
	/// The batch overload throws too, even for an empty sequence of connections.
	/// </summary>
	public Task<ConfigurationUpdateResult> AddConnectionAsync(string groupName, IEnumerable<ConnectionConfigurationItem> connections, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	public Task<ConfigurationUpdateResult> AddGroupConnectionAsync(string groupName, string connectionName, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	public Task<ConfigurationUpdateResult> EditConnectionAsync(string groupName, ConnectionConfigurationItem connection, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	public Task<ConfigurationUpdateResult> RemoveConnectionAsync(string groupName, string connectionName, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	/// <summary>
	/// Removing a group also throws, even though GetConnectionsAsync reports no groups to remove.
	/// </summary>
	public Task<ConfigurationUpdateResult> RemoveGroupConnectionAsync(string groupName, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	/// <summary>
	/// Transaction changes are rejected like application and connection changes, whatever the
	/// application or transaction name.
	/// </summary>
	public Task<ConfigurationUpdateResult> AddTransactionAsync(string applicationName, string transactionName, TransactionConfiguration transaction, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	public Task<ConfigurationUpdateResult> EditTransactionAsync(string applicationName, string transactionName, TransactionConfiguration transaction, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}

	public Task<ConfigurationUpdateResult> RemoveTransactionAsync(string applicationName, string transactionName, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Messages.ConfigurationProviderNotSupported());
	}
}
