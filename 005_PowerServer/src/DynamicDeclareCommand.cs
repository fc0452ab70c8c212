using PowerServer.Core;

internal sealed class DynamicDeclareCommand : ConnectedRequestBase
{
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
}
