/*
 * Holds the state of a data query: its format, data store, SQL select, row and column counts,
 * column data and response data, each set and read through plain accessors with no checks. Several
 * getters are second names for the same field, so either name of a pair reads one value.
 */
using System.Collections.Generic;

using DallaVo.Data;

using RalmeLia.Data;

internal sealed class DataQueryState : ResultBase
{
    private int _count;
    private string _name;
    private int _columnCount;
    private string _columnsData;
    private DataFormat _dataFormat;
    private string _data;
    private int _rowCount;
    private DwBuffer _buffer;
    private IDataStoreBase _dataStore;
    private IList<DynamicModel> _models;
    private int _pageSize;
    /// <summary>
    /// Starts empty rather than null, so GetSqlSelect and GetSqlSyntax return an empty string until
    /// SetSqlSelect runs.
    /// </summary>
    private string _sqlSelect = string.Empty;
    private int _rowId;

    public void SetDataFormat(DataFormat format) => _dataFormat = format;

    public DataFormat GetDataFormat() => _dataFormat;

    public DataFormat GetFormat() => _dataFormat;

    public void SetDataStore(IDataStoreBase dataStore) => _dataStore = dataStore;

    public void SetSqlSelect(string sqlSelect) => _sqlSelect = sqlSelect;

    public string GetSqlSelect() => _sqlSelect;

    public string GetSqlSyntax() => _sqlSelect;

    public void SetRowCount(int rowCount) => _rowCount = rowCount;

    public int GetRowCount() => _rowCount;

    public int GetRowsCount() => _rowCount;

    public void SetRowId(int rowId) => _rowId = rowId;

    public int GetRowId() => _rowId;

    public void SetColumnCount(int columnCount) => _columnCount = columnCount;

    public int GetColumnCount() => _columnCount;

    public int GetColumnsCount() => _columnCount;

    public void SetColumnsData(string columns) => _columnsData = columns;

    public string GetColumns() => _columnsData;

    public void SetResponseData(string data) => _data = data;

    public string GetData() => _data;

    /// <summary>
    /// The buffer the row was read from, and the one table it comes from.
    /// </summary>
    public DwBuffer GetBuffer() => _buffer;

    /// <summary>
    /// Always 1, whatever the query held.
    /// </summary>
    public int GetTableCount() => 1;
}
