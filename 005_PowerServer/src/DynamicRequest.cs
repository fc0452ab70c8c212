/// <summary>
/// Concrete dynamic request with no members of its own.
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
