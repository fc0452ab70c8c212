/// <summary>
/// Three-string query; it names its base's model, SQL id and arguments for its handler.
/// </summary>
internal sealed class TripleStringQuery : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.ESql_Command;

    public TripleStringQuery(string value1, string value2, string value3) : base(value1, value2, value3)
    {
    }

    public string GetModelName() => GetModuleOrModelName();

    public object[] GetBindVariables() => GetArguments();
}
