using PowerServer.Core;

internal sealed class DynamicCommand : ConnectedRequestBase
{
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
}
