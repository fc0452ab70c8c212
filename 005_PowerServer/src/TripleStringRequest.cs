/// <summary>
/// Three-string command that adds nothing to its base.
/// </summary>
internal sealed class TripleStringRequest : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.EStoreProcedure;

    public TripleStringRequest(string value1, string value2, string value3) : base(value1, value2, value3)
    {
    }

    public string GetDbmsType() => GetModuleOrModelName();

    public string GetConnectionCaption() => GetSqlId();

    public object[] GetBindVariables() => GetArguments();
}
