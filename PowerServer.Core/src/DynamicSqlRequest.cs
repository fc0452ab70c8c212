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
    public string GetModelName() => GetAppName();

    public string GetSqlId() => GetNamespace();

    public string GetSqlText() => GetModuleOrModelName();
}
