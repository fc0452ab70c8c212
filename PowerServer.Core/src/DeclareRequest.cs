/*
 * Cursor declaration request of kind ECursor that reads its SQL text, name and parameters from its
 * base command's accessors.
 */
using PowerServer.Core;

internal sealed class DeclareRequest : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.ECursor;

    private int cursorId;
    private int statementId;
    private DynamicDeclareType declareType = DynamicDeclareType.SelectCommand;
    public DeclareRequest(string appName, string @namespace, string type)
        : base(appName, @namespace, type)
    {
    }

    /// <summary>
    /// The SQL text comes from GetModuleOrModelName and the name from GetSqlId, not from fields of
    /// this class.
    /// </summary>
    public string GetSqlText() => GetModuleOrModelName();

    public string GetName() => GetSqlId();

    public object[] GetParameters() => GetArguments();

    public DynamicDeclareType GetDeclareType() => declareType;

    /// <summary>
    /// The page the cursor's result is read from; 0 with StatementOptions 0 asks for the metadata.
    /// </summary>
    public int StatementKind() => cursorId;

    /// <summary>
    /// Sets the value the getter above returns.
    /// </summary>
    public void StatementKind(int kind) => cursorId = kind;

    public int StatementOptions() => statementId;
}
