/// <summary>
/// Dynamic SQL request for non-select statements, built from a name, SQL text and syntax.
/// </summary>
internal sealed class LabeledText : DynamicQueryBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DynamicSql_NonSelect;

    public LabeledText(string name, string sqlText, string syntax)
        : base(name, sqlText, syntax)
    {
    }
}
