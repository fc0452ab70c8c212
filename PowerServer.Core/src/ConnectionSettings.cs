/// <summary>
/// Handler type that adds only a public parameterless constructor to HandlerBase.
/// </summary>
internal sealed class ConnectionSettings : HandlerBase
{
    public ConnectionSettings()
    {
    }
}
