/// <summary>
/// Concrete connected dynamic SQL request; it adds nothing to its base.
/// </summary>
internal sealed class DynamicSqlRequest : ConnectedRequestBase
{
    public DynamicSqlRequest(string appName, string version, string requestId) : base(appName, version, requestId) { }
}
