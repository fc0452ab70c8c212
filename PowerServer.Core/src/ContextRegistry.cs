using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PowerServer.Core;
using PowerServer.Shared;

/// <summary>
/// The transactions the server holds open, by transaction id. Each holds its own data context
/// from the moment it is opened until it is disconnected, killed with its session or swept as
/// idle.
/// </summary>
[Injection]
internal sealed class ContextRegistry
{
    private readonly ConcurrentDictionary<TransactionId, Entry> _entries = new ConcurrentDictionary<TransactionId, Entry>();
    private readonly IDataContextFactory _contextFactory;
    private readonly HostEnvironment _statistics;
    private readonly StatisticsLogger _logger;
    private readonly IPowerServerConfigurationClient _configurationClient;

    public ContextRegistry(IDataContextFactory contextFactory, HostEnvironment statistics, StatisticsLogger logger, IPowerServerConfigurationClient configurationClient)
    {
        _contextFactory = contextFactory;
        _statistics = statistics;
        _logger = logger;
        _configurationClient = configurationClient;
    }

    /// <summary>
    /// Opens a transaction for a session on the application's connection and registers it.
    /// </summary>
    public Task<TransactionId> OpenAsync(string sessionId, string applicationName, string transactionName, string cacheGroup, string cacheName, IDBParm dbParm, bool reopened, bool useRequestSettings, CancellationToken cancellationToken)
    {
        return OpenAsync(sessionId, new TransactionWrapper(applicationName, transactionName, cacheGroup, cacheName, dbParm, useRequestSettings), cancellationToken);
    }

    /// <summary>
    /// Opens a new transaction on the connection of one that has ended.
    /// </summary>
    public async Task<TransactionId> OpenAsync(string sessionId, ConnectionRequest connection, CancellationToken cancellationToken)
    {
        var wrapper = (TransactionWrapper)connection;
        var transactionId = TransactionId.CreateNext();
        var dataContext = await _contextFactory.CreateAsync(wrapper, cancellationToken);
        var transaction = new DatabaseTransaction(transactionId, dataContext, _statistics.GetStatistics(transactionId), wrapper, wrapper.GetApplicationName(), _logger);
        _entries[transactionId] = new Entry(new TransactionContext(sessionId, transactionId, wrapper), new TransactionExecutor(transaction, _logger));
        return transactionId;
    }

    /// <summary>
    /// The transaction of an id; an unknown id gives a failed entry.
    /// </summary>
    public Task<Entry> GetEntryAsync(TransactionId transactionId, CancellationToken cancellationToken)
    {
        if (transactionId is not null && _entries.TryGetValue(transactionId, out var entry))
        {
            return Task.FromResult(entry);
        }
        return Task.FromResult(new Entry(new InvalidOperationException(string.Format(Localization.InvalidTransactionId(), transactionId))));
    }

    public Task<Entry> GetTransactionModelAsync(TransactionId transactionId, CancellationToken cancellationToken) => GetEntryAsync(transactionId, cancellationToken);

    /// <summary>
    /// Ends a transaction and lets go of its connection; false when it was not open.
    /// </summary>
    public bool Remove(TransactionId transactionId)
    {
        if (transactionId is null || !_entries.TryRemove(transactionId, out var entry))
        {
            return false;
        }
        entry.GetTransactionModel().Dispose();
        return true;
    }

    /// <summary>
    /// Sets the transaction properties a client changed.
    /// </summary>
    public async Task<TransactionStatus> SetPropertiesAsync(TransactionId transactionId, IDictionary<string, object> parameters, CancellationToken cancellationToken)
    {
        var entry = await GetEntryAsync(transactionId, cancellationToken);
        if (!entry.IsSuccess)
        {
            throw entry.FailedException;
        }
        entry.GetTransactionModel().SetProperties(parameters);
        return entry.GetTransactionModel().GetStatus();
    }

    public TransactionContext GetContext(TransactionId transactionId)
    {
        return transactionId is not null && _entries.TryGetValue(transactionId, out var entry) ? entry.GetContext() : null;
    }

    public IEnumerable<Entry> GetEntries() => _entries.Values;

    /// <summary>
    /// Rolls back and ends every transaction of a killed session.
    /// </summary>
    public async Task KillCurrentSession(string sessionId, CancellationToken cancellationToken)
    {
        foreach (var entry in _entries.Values.Where(item => item.GetContext().GetKey() == sessionId).ToList())
        {
            await EndAsync(entry, cancellationToken);
        }
    }

    /// <summary>
    /// Ends the transactions idle past their application's transaction timeout, in seconds; a
    /// timeout of zero or less keeps them.
    /// </summary>
    public async Task ProcessJobAsync(CancellationToken cancellationToken)
    {
        foreach (var entry in _entries.Values.ToList())
        {
            var options = await _configurationClient.GetTransactionOptionsAsync(entry.GetContext().GetOptions(), cancellationToken);
            if (options.Timeout > 0 && entry.GetTransactionModel().GetLastAccessTime().AddSeconds(options.Timeout) < DateTime.UtcNow)
            {
                _logger.LogInformation($"transaction {entry.GetContext().GetName()} idle since {entry.GetTransactionModel().GetLastAccessTime()}, ended");
                await EndAsync(entry, cancellationToken);
            }
        }
    }

    private async Task EndAsync(Entry entry, CancellationToken cancellationToken)
    {
        try
        {
            if (entry.GetTransactionModel().IsActive())
            {
                await entry.GetTransactionModel().RollbackAsync(cancellationToken);
            }
        }
        finally
        {
            Remove(entry.GetContext().GetName());
        }
    }

    /// <summary>
    /// One open transaction: its connection and the executor that runs its requests.
    /// </summary>
    internal sealed class Entry : ResultBase
    {
        private readonly TransactionContext _context;
        private readonly TransactionExecutor _executor;

        public Entry(TransactionContext context, TransactionExecutor executor)
        {
            _context = context;
            _executor = executor;
            IsSuccess = true;
        }

        public Entry(Exception failure)
        {
            IsSuccess = false;
            FailedException = failure;
        }

        public TransactionContext GetContext() => _context;

        public TransactionExecutor GetTransactionModel() => _executor;

        public TransactionWrapper GetRequestModel() => _context?.GetConnection();
    }
}
