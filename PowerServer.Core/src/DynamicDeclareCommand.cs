using PowerServer.Core;

internal sealed class DynamicDeclareCommand : ConnectedRequestBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DynamicSqlFormat3;

    private DynamicDeclareType declareType;
    private int firstValue;
    private int secondValue;
    /// <summary>
    /// Starts as an empty array, not null, so readers need no null check.
    /// </summary>
    private object[] arguments = new object[0];

    public DynamicDeclareCommand(string value1, string value2, string value3) : base(value1, value2, value3)
    {
    }

    public DynamicDeclareType GetDeclareType() => declareType;

    /// <summary>
    /// Built from the model name, SQL id and statement, which the base holds as its three names.
    /// </summary>
    public string GetModelName() => GetAppName();

    public string GetSqlId() => GetNamespace();

    public string GetStatement() => GetModuleOrModelName();

    public object[] GetBindVariables() => arguments;

    public int GetSqlInfo() => firstValue;

    public int GetResultOption() => secondValue;
}
