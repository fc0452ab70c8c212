/// <summary>
/// Base request holding a SQL id and an argument array. SimpleParameterizedCommand exposes the same
/// values under other names as a select-one request.
/// </summary>
internal abstract class ParameterizedCommand2 : DynamicRequestBase
{
    private string statement = string.Empty;
    /// <summary>
    /// Starts as an empty array rather than null, though SetParameters can still store null.
    /// </summary>
    private object[] arguments = new object[0];

    protected ParameterizedCommand2(string key, string name, string text) : base(key, name, text)
    {
    }

    public void SetSqlId(string sqlId) => statement = sqlId;

    public void SetParameters(object[] parameters) => arguments = parameters;

    /// <summary>
    /// The model name, the SQL id and the arguments; the subclasses read them under their own names.
    /// </summary>
    public string GetSqlId() => statement;

    public object[] GetArguments() => arguments;
}

internal sealed class SimpleParameterizedCommand : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.ESql_SelectOne;

    public SimpleParameterizedCommand(string key, string name, string text) : base(key, name, text)
    {
    }

    /// <summary>
    /// Returns the module or model name from the base, not text held in this class.
    /// </summary>
    public string GetSqlText() => GetModuleOrModelName();

    public string GetName() => GetSqlId();

    public object[] GetParameters() => GetArguments();
}
