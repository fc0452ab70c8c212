using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

/// <summary>
/// The rows, metadata and values of one result set of a procedure, under the names its readers
/// use.
/// </summary>
internal partial class DynamicModelReader
{
    private IReadOnlyList<IPropertyMeta> ModelMeta => this.models.Count > 0 ? this.models[0].Properties : new List<IPropertyMeta>();

    private IReadOnlyList<IPropertyMeta> SchemaMeta => GetProperties();

    private IReadOnlyList<IPropertyMeta> CollectModelMetas() => ModelMeta;

    /// <summary>
    /// The rows the reader holds.
    /// </summary>
    public override int GetRowCount() => this.modelCount;

    public override IList<DynamicModel> GetModels(int start, int count) => this.models.Skip(start).Take(count).ToList();

    public override void Clear()
    {
        base.Clear();
        this.finished = true;
    }

    public int RpcSqlCode => GetSqlCode();

    public int RowData => GetRowCount();

    public int ColumnCount => GetColumnCount();

    public string ColumnsData => GetColumnsData();

    public DataFormat DataFormat => GetDataFormat();

    /// <summary>
    /// The rows in the result's data format; empty once the reader is released.
    /// </summary>
    public string DataSet => this.finished ? string.Empty : nameResolver?.GetRows(this.models) ?? string.Empty;

    public string OutputData => GetOutputData();

    public object ReturnValue => GetReturnValue();

    public void EmptyValues() => Clear();
}
