/// <summary>
/// Dynamic request base that passes the application name, version and request id straight to
/// DynamicRequestBase.
/// </summary>
internal abstract class ConnectedRequestBase : DynamicRequestBase
{
    private string outputParameterJson = string.Empty;
    private string outputParameterName = string.Empty;

    protected ConnectedRequestBase(string appName, string version, string requestId) : base(appName, version, requestId)
    {
    }
}
