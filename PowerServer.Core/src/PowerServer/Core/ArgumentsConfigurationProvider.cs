/*
 * Serves application and connection settings read from the IConfiguration passed in, as a
 * read-only provider. The constructor first turns three configuration keys into a ParsedArguments
 * instance, then calls GetApplications. The Get methods return the provider's in-memory lists
 * wrapped in completed tasks. OverrideDbConfig and OverrideAppConfig expose the parsed ignore
 * switches. Every add, edit and remove method of this class throws NotSupportedException, so none
 * of them change its contents.
 */
using Microsoft.Extensions.Configuration;

namespace PowerServer.Core;

/// <summary>
/// è¡¨ç¤ºä½¿ç”¨å‘½ä»¤è¡Œå‚æ•°çš„é…ç½®æä¾›è€… â€” å­—å…¸é…ç½®æä¾›è€… 
/// </summary>
public partial class ArgumentsConfigurationProvider: IPowerServerConfigurationProvider
{
	/// <summary>
	/// å‚æ•°ä¸­çš„è¯¦ç»†é…ç½®å†…å®¹
	/// </summary>
	private readonly ParsedArguments parsedArguments;

	/// <summary>
	/// è¿æ¥çš„é…ç½®é¡¹
	/// </summary>
	private readonly List<ConnectionConfigurationGroup> _ConnectionConfigurations = new List<ConnectionConfigurationGroup>();

	/// <summary>
	/// åº”ç”¨çš„é…ç½®é¡¹
	/// </summary>
	private readonly List<ApplicationConfigurationItem> _applications = new List<ApplicationConfigurationItem>();

	/// <summary>
	/// é…ç½®ä¸­å¦‚æœå­˜åœ¨æ¥è‡ªcommandlineçš„é…ç½®æ—¶ï¼Œå°±åº”è¯¥ç¦æ­¢æˆ–ä¿®æ”¹æ•°æ®åº“ä¸­çš„é…ç½®é¡¹ã€‚
	/// æ¥æºï¼šå¯åŠ¨å‚æ•°ä¸­çš„åº”ç”¨é…ç½®ä¼˜å…ˆçº§é«˜äºæ•°æ®åº“ä¸­é…ç½®é¡¹
	/// </summary>
	public ArgumentsConfigurationProvider(IConfiguration configuration)
	{
		// ParsedArguments is built and stored in the readonly field before GetApplications runs,
		// so that call and the Override properties find it already set.
		parsedArguments = GetConfigurationAndArguments(configuration);
		GetApplications();
	}

	/// <summary>
	/// æ˜¯å¦è¦†ç›–æ•°æ®åº“é…ç½®ä¸­çš„æ‰€æœ‰è¿æ¥
	/// </summary>
	public bool OverrideDbConfig => parsedArguments.IgnoreDbConnections();

	/// <summary>
	/// æ˜¯å¦è¦†ç›–æ•°æ®åº“é…ç½®ä¸­çš„åº”ç”¨ã€æˆ–è€…å‚æ•°ä¸­æ˜¯å¦åŒ…å«åº”ç”¨
	/// </summary>
	public bool OverrideAppConfig => parsedArguments.IgnoreDbApplications();

	/// <summary>
	/// Returns the list kept in _applications inside an already completed task; the cancellation
	/// token is not consulted.
	/// </summary>
	public Task<IEnumerable<ApplicationConfigurationItem>> GetApplicationsAsync(CancellationToken cancellationToken)
    {
	    return Task.FromResult(_applications.AsEnumerable());
    }

	public Task<ConfigurationUpdateResult> AddApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken)
	{
		// Each mutator here throws NotSupportedException with the same localized message, so
		// callers must not route changes through this provider.
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> EditApplicationAsync(ApplicationConfigurationItem item, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> RemoveApplicationAsync(string appName, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	/// <summary>
	/// Same pattern as GetApplicationsAsync: the stored group list, returned synchronously in a
	/// completed task.
	/// </summary>
	public Task<IEnumerable<ConnectionConfigurationGroup>> GetConnectionsAsync(CancellationToken cancellationToken)
	{
		return Task.FromResult(_ConnectionConfigurations.AsEnumerable());
	}

	/// <summary>
	/// Finds the group by name, ignoring case, and the first match wins. For example, a request for
	/// "default" matches a group named "Default".
	/// </summary>
	public async Task<IEnumerable<ConnectionConfigurationItem>> GetConnectionsAsync(string cacheGroup, CancellationToken cancellationToken)
	{
		var groups = await GetConnectionsAsync(cancellationToken);
		var connections = groups
			.FirstOrDefault(m => m.CacheGroup.Equals(cacheGroup, StringComparison.OrdinalIgnoreCase))?
			.Items;
		// A missing group, or a matching group whose Items is null, falls through to the
		// InvalidOperationException. A group that exists but is empty returns its empty
		// collection.
		if (connections is not null) return connections;

		throw new InvalidOperationException(string.Format(Localization.CannotFindConnectionsForGroup(), cacheGroup));
	}

	public Task<ConfigurationUpdateResult> AddConnectionAsync(string cacheGroup, ConnectionConfigurationItem item, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> AddConnectionAsync(string cacheGroup, IEnumerable<ConnectionConfigurationItem> items, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> AddGroupConnectionAsync(string cacheGroup, string copyFrom, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> EditConnectionAsync(string cacheGroup, ConnectionConfigurationItem item, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> RemoveConnectionAsync(string cacheGroup, string cacheName, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> RemoveGroupConnectionAsync(string cacheGroup, CancellationToken cancellationToken)
    {
      throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
    }

	public Task<ConfigurationUpdateResult> AddTransactionAsync(string appName, string transName, TransactionConfiguration item, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> EditTransactionAsync(string appName, string transName, TransactionConfiguration item, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	public Task<ConfigurationUpdateResult> RemoveTransactionAsync(string appName, string transName, CancellationToken cancellationToken)
	{
		throw new NotSupportedException(Localization.ErrorNotSupportModifyArgumentsConfigruation());
	}

	/// <summary>
	/// ä»å‘½ä»¤è¡Œå‚æ•°ä¸­è·å–æœ‰å…³æ˜¯å¦è¦†ç›–é…ç½®æ–‡ä»¶å’Œæ˜¯å¦è¦†ç›–åº”ç”¨é…ç½®
	/// </summary>
	/// <param name="configuration">æ¥è¯†åˆ«å‚æ•°åç§°çš„æ¥æº</param>
	/// <returns>å¯ä»¥æ ¹æ®è¿™é‡Œä¸­çš„å€¼æ¥å®šåˆ¶é…ç½®æä¾›è€… </returns>
	private ParsedArguments GetConfigurationAndArguments(IConfiguration configuration)
	{
		// Each key is the name of the ParsedArguments member it feeds, for example
		// "IgnoreArgumentsDbConnections", so renaming that member also renames the configuration
		// key. An absent key yields null from the indexer, and that null is passed on as is.
		var arguments = new ParsedArguments();
		arguments.IgnoreArgumentsDbConnections(configuration[$"{nameof(ParsedArguments.IgnoreArgumentsDbConnections)}"]);
		arguments.IgnoreArgumentsDbApplications(configuration[$"{nameof(ParsedArguments.IgnoreArgumentsDbApplications)}"]);
		arguments.DefaultWebsite(configuration[$"{nameof(ParsedArguments.DefaultWebsite)}"]);

		// If the IgnoreArgumentsDbApplications key holds any non-blank value, "false" included,
		// both bool overloads are called with true after the string overloads have run. The value
		// of IgnoreArgumentsDbConnections plays no part in this check.
		if (!string.IsNullOrWhiteSpace(configuration[$"{nameof(ParsedArguments.IgnoreArgumentsDbApplications)}"]))
		{
			// åªè¦æä¾›äº†åº”ç”¨é…ç½®é¡¹ï¼Œè¿æ¥é…ç½®æ ¹æ®å¼€å…³è¿›è¡Œå†³å®š
			arguments.IgnoreArgumentsDbConnections(true);
			arguments.IgnoreArgumentsDbApplications(true);
		}

		return arguments;
	}

	/// <summary>
	/// Predicate over name-keyed DBConfigConnectionModel entries. It is true when the key equals
	/// the parsed DefaultWebsite, ignoring case, so "Site1" matches "site1".
	/// </summary>
	private bool FindIgnoreWebsite(KeyValuePair<string, DBConfigConnectionModel> item)
	{
		return item.Key.Equals(parsedArguments.DefaultWebsite(), StringComparison.OrdinalIgnoreCase);
	}

	private sealed partial class ParsedArguments
	{
		private bool _ignoreDbConnections;

		private bool _ignoreDbApplications;

		/// <summary>
		/// The raw argument strings and the default website start empty rather than null.
		/// </summary>
		private string _ignoreDbConnectionsArgument = string.Empty;

		private string _ignoreDbApplicationsArgument = string.Empty;

		private string _defaultWebsite = string.Empty;
	}
}
