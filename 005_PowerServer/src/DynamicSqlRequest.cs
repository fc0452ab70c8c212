/// <summary>
/// Concrete connected dynamic SQL request; it names its base's values for its handler.
/// </summary>
internal sealed class DynamicSqlRequest : ConnectedRequestBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DynamicSqlFormat1;

    public DynamicSqlRequest(string appName, string version, string requestId) : base(appName, version, requestId) { }

    /// <summary>
    /// Built from the model name, SQL id and SQL text, which the base holds as its three names.
    /// </summary>
    public string bbs() => GetAppName();

    public string bad() => GetNamespace();

    public string bae() => GetModuleOrModelName();
}
