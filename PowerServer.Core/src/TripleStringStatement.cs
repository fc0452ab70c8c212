/// <summary>
/// Three-string statement; it names its base's model, SQL id and arguments for its handler.
/// </summary>
internal sealed class TripleStringStatement : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.ESql_SelectOne;

    public TripleStringStatement(string value1, string value2, string value3) : base(value1, value2, value3)
    {
    }

    public string GetModelName() => GetModuleOrModelName();

    public object[] GetExecuteParams() => GetArguments();
}
