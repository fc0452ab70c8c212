/// <summary>
/// Concrete dynamic request; it names its base's model and SQL id for its handler.
/// </summary>
internal sealed class DynamicRequest : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.ESql_Select;

    public DynamicRequest(string appName, string version, string requestId) : base(appName, version, requestId)
    {
    }

    public string GetDatabaseName() => GetModuleOrModelName();

    public string GetStatementName() => GetSqlId();
}
