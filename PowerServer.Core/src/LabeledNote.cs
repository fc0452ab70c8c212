/// <summary>
/// A DynamicSqlFormat4 request built from a name, SQL text and syntax, which re-exposes the base's
/// SQL id, dynamic SQL, parameters and declare type under other accessor names.
/// </summary>
internal sealed class LabeledNote : DynamicQueryBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DynamicSqlFormat4;

    public LabeledNote(string name, string sqlText, string syntax)
        : base(name, sqlText, syntax)
    {
    }

    public string GetRequestId() => GetSqlId();

    public string GetSqlText() => GetDynamicSql();

    public object[] GetArguments() => GetSqlParameters();

    public PowerServer.Core.DynamicDeclareType GetDynamicCommand() => GetDynamicTypeOfQuery();
}
