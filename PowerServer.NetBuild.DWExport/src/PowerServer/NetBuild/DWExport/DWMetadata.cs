/*
 * Collects everything known about one DataWindow: identity (name, package, target, workspace), SQL
 * and update settings, column lists, groups, update methods, arguments and blob metadata. The
 * constructor fills every collection property with an empty list or dictionary, so readers can
 * enumerate them before anything has been assigned. Most collections are exposed read-only but
 * have setters, so they are replaced as a whole rather than appended to. The DataWindow source
 * text is loaded lazily through LoadDataWindow and read with GetDataWindowContent.
 */
using System;
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport;

internal class DWMetadata : IDWMetadata
{
    public DWMetadata(string name, string package, string target, string worksapce)
    {
        DwName = name;
        this.Package = package;
        Target = target;
        Workspace = worksapce;
        // Each collection starts empty rather than null; a setter can still replace it later.
        InitialDatas = new List<object>();
        Templates = new List<DWTemplateMetadata>();
        ReportColumns = new List<IDWColumnMetadata>();
        Columns = new List<IDWColumnMetadata>();
        ComputeColumns = new List<IDWColumnMetadata>();
        GroupMetadatas = new List<DWGroupMetadata>();
        DwUpdateMetadatas = new List<DWUpdateMetadata>();
        DwTableArguments = new Dictionary<string, Type>();
        ProcedureParameters = new List<DWProcedureParameter>();
        TableBlobMetas = new List<DWTableBlobMeta>();
        InkPictureMetas = new List<DWInkPictureMeta>();
        PbArguments = new Dictionary<string, KeyValuePair<Type, string>>();
    }

    public string DwName { get; }
    public string Name { get; set; }

    public string Target { get; }
    public string Package { get; }
    public string Workspace { get; }

    public string Sort { get; set; }

    public DwStyle Style { get; set; }
    public DWStatus Status { get; set; }

    public string Filter { get; set; }

    public bool IsProcedure { get; set; }

    public bool UpdateKeyInPlace { get; set; }

    public string DwSelectSqlText { get; set; }

    public string UpdateTable { get; set; }

    public bool AllColumnNullable { get; set; }
    public DwUpdateWhere DwUpdateWhere { get; set; }

    public UpdateWhereStrategy UpdateWhereStrategy { get; set; }

    public IReadOnlyList<IDWColumnMetadata> Columns { get; set; }

    public IReadOnlyList<object> InitialDatas { get; set; }

    public IList<DWTemplateMetadata> Templates { get; set; }

    public IReadOnlyList<IDWColumnMetadata> ReportColumns { get; set; }

    public IReadOnlyList<IDWColumnMetadata> ComputeColumns { get; set; }

    public IReadOnlyList<DWGroupMetadata> GroupMetadatas { get; set; }

    public IReadOnlyList<DWUpdateMetadata> DwUpdateMetadatas { get; set; }

    public IReadOnlyDictionary<string, Type> DwTableArguments { get; set; }

    public IReadOnlyList<DWProcedureParameter> ProcedureParameters { get; set; }

    public IReadOnlyList<DWTableBlobMeta> TableBlobMetas { get; set; }

    public IReadOnlyList<DWInkPictureMeta> InkPictureMetas { get; set; }

    internal IReadOnlyDictionary<string, KeyValuePair<Type, string>> PbArguments { get; set; }
    /// <summary>
    /// Must be assigned before GetDataWindowContent is called; the Lazy runs its loader once, on
    /// first access, and caches the string.
    /// </summary>
    internal Lazy<string> LoadDataWindow { get; set; }

    /// <summary>
    /// Returns the cached source text, triggering the load on the first call only.
    /// </summary>
    public string GetDataWindowContent()
    {
        return LoadDataWindow.Value;
    }

    public override string ToString()
    {
        // Returns Name when Package is blank; otherwise joins Package and the constructor-supplied
        // DwName with "|", so package "pkg" and name "d_emp" give "pkg|d_emp".
        var dwName = Name;
        if (!string.IsNullOrWhiteSpace(Package))
        {
            dwName = Package + "|" + DwName;
        }

        return dwName;
    }
}
