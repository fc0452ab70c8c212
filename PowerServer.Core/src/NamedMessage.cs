/// <summary>
/// Embedded SQL command request that re-exposes the base's module or model name, SQL id and
/// arguments under its own accessor names.
/// </summary>
internal sealed class NamedMessage : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.ESql_Command;

    public NamedMessage(string name, string sqlText, string syntax)
        : base(name, sqlText, syntax)
    {
    }

    public string CommandText() => GetModuleOrModelName();

    public string SqlId() => GetSqlId();

    public IEnumerable<object> RequestInputData() => GetArguments();
}
