internal abstract class ParameterizedCommand2 : DynamicRequestBase
{
    private string statement = string.Empty;
    /// <summary>
    /// Defaults are an empty statement and a zero-length argument array, so neither starts null.
    /// </summary>
    private object[] arguments = new object[0];

    protected ParameterizedCommand2(string key, string name, string text) : base(key, name, text)
    {
    }
}

internal sealed class SimpleParameterizedCommand : ParameterizedCommand2
{
    public SimpleParameterizedCommand(string key, string name, string text) : base(key, name, text)
    {
    }
}
