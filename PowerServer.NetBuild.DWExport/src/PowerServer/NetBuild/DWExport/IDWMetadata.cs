namespace PowerServer.NetBuild.DWExport;

/// <summary>
/// One parsed DataWindow as the database parser, the model parser and the exporter read it
/// (DWMetadata).
/// </summary>
public interface IDWMetadata
{
    string DwName { get; }

    string Name { get; }

    string Target { get; }

    string Package { get; }

    string Sort { get; }

    DwStyle Style { get; }

    DWStatus Status { get; }

    string Filter { get; }

    bool IsProcedure { get; }

    bool UpdateKeyInPlace { get; }

    string DwSelectSqlText { get; }

    string UpdateTable { get; }

    bool AllColumnNullable { get; }

    DwUpdateWhere DwUpdateWhere { get; }

    UpdateWhereStrategy UpdateWhereStrategy { get; }

    IReadOnlyList<IDWColumnMetadata> Columns { get; }

    IReadOnlyList<object> InitialDatas { get; }

    /// <summary>
    /// Templates is the one mutable list here; callers can add or remove entries, unlike the
    /// read-only collections around it.
    /// </summary>
    IList<DWTemplateMetadata> Templates { get; }

    IReadOnlyList<IDWColumnMetadata> ReportColumns { get; }

    IReadOnlyList<IDWColumnMetadata> ComputeColumns { get; }

    IReadOnlyList<DWGroupMetadata> GroupMetadatas { get; }

    IReadOnlyList<DWUpdateMetadata> DwUpdateMetadatas { get; }

    IReadOnlyDictionary<string, Type> DwTableArguments { get; }

    IReadOnlyList<DWProcedureParameter> ProcedureParameters { get; }

    IReadOnlyList<DWTableBlobMeta> TableBlobMetas { get; }

    IReadOnlyList<DWInkPictureMeta> InkPictureMetas { get; }

    /// <summary>
    /// This is a method rather than a property, so each call may build the content again instead of
    /// returning a stored value.
    /// </summary>
    string GetDataWindowContent();
}
