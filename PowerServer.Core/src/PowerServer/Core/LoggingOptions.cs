namespace PowerServer.Core;

/// <summary>
/// Switches for SQL, session and transaction logging; each is off unless set.
/// </summary>
public class LoggingOptions
{
    /// <summary>
    /// Gets or sets a value indicating whether SQL logging is enabled.
    /// </summary>
    public bool EnableSqlLog { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether session logging is enabled.
    /// </summary>
    public bool EnableSessionLog { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether transaction logging is enabled.
    /// </summary>
    public bool EnableTransactionLog { get; set; }
}
