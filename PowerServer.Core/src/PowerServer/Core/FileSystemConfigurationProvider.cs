/*
 * Serves application and connection settings from a JSON file, unless the argument provider
 * reports an override, in which case the read is forwarded to that provider instead. The file is
 * loaded once in the constructor into a configuration root, and later reads query that root. Reads
 * use the "Applications" and "Connections" sections and fall back to empty option objects when a
 * section is absent. Every add, edit and remove method throws NotSupportedException, so this
 * provider only answers reads.
 */
using Microsoft.Extensions.Configuration;

namespace PowerServer.Core;

public class FileSystemConfigurationProvider : IPowerServerConfigurationProvider
{
    private readonly string _fileName;

    private readonly IConfigurationRoot _root;

    private readonly ArgumentsConfigurationProvider _csiProvider;

    public FileSystemConfigurationProvider(string applicationsFilePath, ArgumentsConfigurationProvider provider)
    {
        _csiProvider = provider;
        _fileName = applicationsFilePath;
        // The file is optional, so a missing file yields empty sections rather than an exception.
        // Reload-on-change lets later calls see edits to the file without rebuilding the provider.
        _root = new ConfigurationBuilder().AddJsonFile(_fileName, true, true).Build();
    }

    public virtual Task<IEnumerable<ApplicationConfigurationItem>> GetApplicationsAsync(CancellationToken cancellationToken)
    {
        // The override check comes first, so when OverrideAppConfig is set the file's Applications
        // section is never consulted.
        if (_csiProvider.OverrideAppConfig)
        {
            return _csiProvider.GetApplicationsAsync(cancellationToken);
        }
        // A missing section binds to null, and the fallback turns that into an empty application
        // list instead of a null result.
        ApplicationOptions options = _root.GetSection("Applications").Get<ApplicationOptions>() ?? new ApplicationOptions();
        // Each name-to-settings pair becomes an ApplicationConfigurationItem through a conversion
        // from KeyValuePair that the explicit type arguments select. Select is deferred, so the
        // conversion runs only when the caller enumerates the sequence.
        return Task.FromResult(options.Select<KeyValuePair<string, ApplicationConfiguration>, ApplicationConfigurationItem>((application) => application));
    }

    public virtual Task<ConfigurationUpdateResult> AddApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> EditApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> RemoveApplicationAsync(string appName, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<IEnumerable<ConnectionConfigurationGroup>> GetConnectionsAsync(CancellationToken cancellationToken)
    {
        if (_csiProvider.OverrideDbConfig)
        {
            return _csiProvider.GetConnectionsAsync(cancellationToken);
        }

        ConnectionOptions connections = _root.GetSection("Connections").Get<ConnectionOptions>() ?? new ConnectionOptions();
        return Task.FromResult(connections.Select<KeyValuePair<string, ConnectionGroupOptions>, ConnectionConfigurationGroup>((connection) => connection));
    }

    /// <summary>
    /// Without the override, this overload reuses the all-groups overload, so the same file reading
    /// and empty fallback apply before the group is picked.
    /// </summary>
    public virtual async Task<IEnumerable<ConnectionConfigurationItem>> GetConnectionsAsync(string cacheGroup, CancellationToken cancellationToken)
    {
        if (_csiProvider.OverrideDbConfig)
        {
            return await _csiProvider.GetConnectionsAsync(cacheGroup, cancellationToken);
        }
        // Matching uses exact, case-sensitive string equality on CacheGroup. If two groups share a
        // name, the first one wins.
        ConnectionConfigurationGroup group = (await GetConnectionsAsync(cancellationToken)).FirstOrDefault((conn) => conn.CacheGroup == cacheGroup);
        // An unknown group is an error rather than an empty list. For example, asking for a name
        // absent from Connections throws InvalidOperationException with that name formatted into
        // the message.
        if (group == null)
        {
            throw new InvalidOperationException(string.Format(Localization.InvalidCacheGroup(), cacheGroup));
        }
        return group.Items;
    }

    public virtual Task<ConfigurationUpdateResult> AddConnectionAsync(string cacheGroup, ConnectionConfigurationItem item, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> AddConnectionAsync(string cacheGroup, IEnumerable<ConnectionConfigurationItem> items, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> AddGroupConnectionAsync(string cacheGroup, string copyFrom, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> EditConnectionAsync(string cacheGroup, ConnectionConfigurationItem item, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> RemoveConnectionAsync(string cacheGroup, string cacheName, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> RemoveGroupConnectionAsync(string cacheGroup, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> AddTransactionAsync(string appName, string transName, TransactionConfiguration item, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> EditTransactionAsync(string appName, string transName, TransactionConfiguration item, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }

    public virtual Task<ConfigurationUpdateResult> RemoveTransactionAsync(string appName, string transName, CancellationToken cancellationToken)
    {
        throw new NotSupportedException(Localization.OperationNotSupported());
    }
}
