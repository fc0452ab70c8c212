/// <summary>
/// Named request that adds only its request kind to its base parameterized command.
/// </summary>
internal sealed class NamedRequest : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.EStoreProcedure;

    public NamedRequest(string appName, string @namespace, string type)
        : base(appName, @namespace, type)
    {

    }
}
