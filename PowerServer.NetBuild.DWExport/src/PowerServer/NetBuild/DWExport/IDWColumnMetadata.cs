namespace PowerServer.NetBuild.DWExport;

/// <summary>
/// One column of a DataWindow (a table, compute or report column) as the parsers and the attribute
/// generators read it (DWColumnMetadata).
/// </summary>
public interface IDWColumnMetadata
{
    string Name { get; set; }

    string DwName { get; }

    string SqlColumn { get; }

    int SqlStartIndex { get; }

    int SqlEndIndex { get; }

    string DwTypeName { get; }

    Type DwClrType { get; }

    string TypeName { get; }

    string DbTypeName { get; }

    Type Type { get; }

    string DbName { get; }

    bool Nullable { get; }

    string DwDefaultValue { get; }

    string DbDefaultValue { get; }

    int StringLength { get; }

    bool IsRequired { get; }

    bool IsKey { get; }

    bool IsIdentity { get; }

    bool IsDbIdentity { get; }

    bool IsSqlCompute { get; }

    string DataColumn { get; }

    string DisplayColumn { get; }

    bool AutoRetrieve { get; }

    bool Update { get; }

    bool UpdateWhereClause { get; }

    bool IsJsonIgnore { get; }

    bool IsIgnoreDataMember { get; }

    bool IsDwCompute { get; }

    bool IsDwReport { get; }

    string DwComputeExpression { get; }

    IReadOnlyList<string> Nest_Arguments { get; }

    IDWMetadata ChildDW { get; }

    bool HasDelimiter { get; }
}
