/// <summary>
/// A dynamic query built from three strings that identifies itself as a dynamic SQL select request.
/// </summary>
internal sealed class BasicConnectionInfo : DynamicQueryBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DynamicSql_Select;

    public BasicConnectionInfo(string value1, string value2, string value3) : base(value1, value2, value3)
    {
    }
}
