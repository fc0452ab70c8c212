using System.Collections.Concurrent;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Provide application configuration.
/// </summary>
public class ApplicationConfiguration
{
    /// <summary>
    /// Execute mode.
    /// </summary>
    public RunMode RunMode { get; set; }

    /// <summary>
    /// Cloud transation.
    /// </summary>
    public ConcurrentDictionary<string, TransactionConfiguration> CloudTransactions { get; set; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Transaction options.
    /// </summary>
    public TransactionOptions Transaction { get; set; } = new();

    /// <summary>
    /// Session options.
    /// </summary>
    public SessionOptions Session { get; set; } = new();

    /// <summary>
    /// Request options.
    /// </summary>
    public RequestOptions Request { get; set; } = new();

    /// <summary>
    /// Max count of stored procedures using cache.
    /// </summary>
    public int MaxSPCache { get; set; } = 50;
}
