namespace PowerServer.Tools.Sdk;

/// <summary>
/// A database connection as a connection page or config converter gives it.
/// </summary>
public class ConnectionModel
{
    public string Type { get; set; } = string.Empty;

    public string ConnectionString { get; set; } = string.Empty;
}
