/// <summary>
/// Connected request of kind DynamicSqlFormat2 that holds a private parameter array, which starts
/// empty rather than null.
/// </summary>
internal sealed class ObjectParameterList : ConnectedRequestBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DynamicSqlFormat2;

    private object[] parameters = new object[0];
    public ObjectParameterList(string appName, string @namespace, string type)
        : base(appName, @namespace, type)
    {
    }
}
