/// <summary>
/// Holds a single server status string, empty rather than null until set.
/// </summary>
internal sealed class ServerStatusState
{
    private string _serverStatus = string.Empty;

    public string ServerStatus { get => _serverStatus; set => _serverStatus = value; }
}
