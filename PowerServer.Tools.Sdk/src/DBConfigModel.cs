namespace PowerServer.Tools.Sdk;

/// <summary>
/// The database configuration the calling tool passes (--DBConfig): the connections and
/// transactions of each environment, and which environment is active. Environment names ignore case.
/// </summary>
public class DBConfigModel
{
    public string ActiveEnvironment { get; set; } = string.Empty;

    public Dictionary<string, DBConfigEnvironment> Environments { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}

public class DBConfigEnvironment
{
    public List<ConnectionModel> Connections { get; set; } = new();

    public List<DBConfigTransaction> Transactions { get; set; } = new();
}

public class DBConfigTransaction
{
    public string TransactionName { get; set; } = string.Empty;

    public string CacheName { get; set; } = string.Empty;
}
