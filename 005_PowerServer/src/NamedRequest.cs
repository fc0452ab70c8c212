/// <summary>
/// Named request that adds nothing to its base parameterized command.
/// </summary>
internal sealed class NamedRequest : ParameterizedCommand2
{
    public NamedRequest(string appName, string @namespace, string type)
        : base(appName, @namespace, type)
    {

    }
}
