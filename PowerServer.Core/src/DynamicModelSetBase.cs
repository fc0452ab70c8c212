/*
 * Wraps a list of DynamicModel records as a result set. The constructor counts the rows, takes the
 * first record's property count as the column count, and has the handler for the given DataFormat
 * render the schema columns and the rows into strings. The count, data and SQL-style accessors
 * then read those cached values. The record pointer starts at -1 and reads clamp it to the first
 * record.
 */
using System.Collections.Generic;

using RalmeLia.Data;

internal abstract partial class DynamicModelSetBase : ResultBase, IDynamicDataSource
{
    private int _columnCount;
    private int _rowCount;
    private readonly short _propertyCount;
    private int _currentRecordPointer = -1;
    private readonly int _id;
    private IReadOnlyList<DynamicModel> records;
    private string _tableName;
    private string _mainSchemaTableName;
    private string _rowversionPropertyName;
    private string _pkPropertyName;
    private readonly DataFormat _format;
    private bool _hasData = false;
    private string _columnsData = string.Empty;
    private string _content = string.Empty;

    protected DynamicModelSetBase(IReadOnlyList<DynamicModel> o, int id, DataFormat format)
    {
        _id = id;

        // A null list becomes an empty one, so the row count is zero and the SQL code is 100.
        records = o ?? new List<DynamicModel>();
        _rowCount = records.Count;

        _format = format;
        // With no rows, _propertyCount stays 0, so the column count is 0 as well.
        if (_rowCount > 0)
        {
            _propertyCount = (short)records[0].PropertyCount;
        }

        var converter = DataFormatHandlers.Get(format);
        PrepareColumns(converter.GetColumns(GetSchemaColumns()));
        PrepareRecords(converter.GetRows(o));
    }

    private sealed class Caption
    {
        public string Text;

        public Caption()
        {
        }
    }

    /// <summary>
    /// The schema comes from the first record only, so every record is taken to share its property
    /// list.
    /// </summary>
    private IReadOnlyList<IPropertyMeta> GetSchemaColumns() => records.Count > 0 ? records[0].Properties : new List<IPropertyMeta>();

    private void PrepareColumns(string columns)
    {
        _columnsData = columns;
        _columnCount = _propertyCount;
    }

    private void PrepareRecords(string rows)
    {
        _content = rows;
        _hasData = _rowCount > 0;
    }

    public void SetEnabled(bool enabled) => _hasData = enabled;

    /// <summary>
    /// Start 2 and count 3 over four records returns records 2 and 3, since Take stops at the end.
    /// </summary>
    public IList<DynamicModel> GetModels(int start, int count) => records.Skip(start).Take(count).ToList();

    public void Clear()
    {
        // Only the records and row count are reset. The rendered column and row strings and the
        // column count stay as they were.
        records = new List<DynamicModel>();
        _rowCount = 0;
        _hasData = false;
    }

    /// <summary>
    /// Reads from the current record, the first one until the pointer moves.
    /// </summary>
    public T GetValue<T>(int index) => records[Math.Max(_currentRecordPointer, 0)].GetValue<T>(index);

    public T Find<T>(string name) => records[Math.Max(_currentRecordPointer, 0)].GetValue<T>(name);

    /// <summary>
    /// SQL code 100 tells the client that no row came back.
    /// </summary>
    public int GetSqlCode() => _rowCount > 0 ? 0 : 100;

    public int GetSqlNRows() => _rowCount;

    /// <summary>
    /// Replaces the rendered rows that SQLReturnData and GetFetchingContent return.
    /// </summary>
    public void SetFetchingContent(string content) => _content = content;

    public int GetRowCount() => _rowCount;

    public int GetColumnCount() => _columnCount;

    public int Count() => _rowCount;

    public int RowCount() => _rowCount;

    public int ColumnsCount() => _columnCount;

    public int ColumnCount() => _columnCount;

    public string ColumnsData => _columnsData;

    public int SQLCode => GetSqlCode();

    public int SQLNRows => _rowCount;

    public string SQLReturnData => _content;

    public DataFormat GetDataFormat() => _format;

    public string GetFetchingContent() => _content;

    public string GetColumnsData() => _columnsData;
}
