using PowerServer.Core;

/// <summary>
/// Declare request whose declare type starts as a select command unless changed.
/// </summary>
internal sealed class DeclareRequest : ParameterizedCommand2
{
    private int cursorId;
    private int statementId;
    private DynamicDeclareType declareType = DynamicDeclareType.SelectCommand;
    public DeclareRequest(string appName, string @namespace, string type)
        : base(appName, @namespace, type)
    {
    }
}
