/// <summary>
/// Holds one settable DatabaseSyntaxInfo, which is null until something assigns it.
/// </summary>
internal sealed class ServerConfigHolder
{
    public DatabaseSyntaxInfo ServerConfig { get; set; }
}
