namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Provide options of transaction.
/// </summary>
public class TransactionOptions
{
    /// <summary>
    /// Timeout in minutes.
    /// </summary>
    public int Timeout { get; set; } = 120;

    /// <summary>
    /// Throw exception or not when trnsaction timeout.
    /// </summary>
    public bool TransactionException { get; set; } = true;
}
