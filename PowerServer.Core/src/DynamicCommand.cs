using PowerServer.Core;

internal sealed class DynamicCommand : ConnectedRequestBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.ECursor;

    #region [ Fields ]

    private DynamicDeclareType _declareType;

    /// <summary>
    /// Starts as an empty array, not null, so code that reads the parameters before any are set
    /// sees no items.
    /// </summary>
    private object[] _parameters = new object[0];

    private int _timeout;

    private int _maxRows;

    #endregion

    #region [ Ctors ]

    public DynamicCommand(string name, string sqlText, string syntax)
        : base(name, sqlText, syntax)
    {
    }

    #endregion

    public DynamicDeclareType GetCommandType() => _declareType;

    /// <summary>
    /// Built from the model name, SQL id and SQL text, which the base holds as its three names.
    /// </summary>
    public string GetSqlId() => GetNamespace();

    public string GetDynamicSql() => GetModuleOrModelName();

    public new string GetModuleOrModelName() => GetAppName();

    public object[] GetSqlParameters() => _parameters;

    public int GetStartRow() => _timeout;

    public int GetMaxRows() => _maxRows;
}
