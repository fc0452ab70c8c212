/*
 * Plain holder of retrieve state: each setter stores a value that the matching getter returns
 * unchanged, with no validation or derived values.
 */
using DallaVo.Data;
using RalmeLia.Data;
using System.Collections.Generic;

/// <summary>
/// Per-query state of a DataWindow retrieve: its data store, rows, data and columns.
/// </summary>
internal sealed class DynamicQueryState : ResultBase
{
    #region [ Fields ]

    private bool _isRetrieved;

    private string? _name;

    private DataFormat _dataFormat;

    private string? _sqlText;

    private int _rowCount;

    private string? _sqlSelect;

    private int _columnCount;

    private string? _syntax;

    private IDataStoreBase? _dataStore;

    private IList<DynamicModel>? _models;

    private int _currentRow;

    private string? _errorText;

    private string? _data;

    private string? _schema;

    #endregion

    #region [ Ctors ]

    public DynamicQueryState()
    {
    }

    #endregion

    public void SetDataFormat(DataFormat format) => _dataFormat = format;

    public DataFormat GetDataFormat() => _dataFormat;

    public void SetDataStore(IDataStoreBase dataStore) => _dataStore = dataStore;

    /// <summary>
    /// Returns null until SetDataStore has been called.
    /// </summary>
    public IDataStoreBase GetDataStore() => _dataStore;

    public void SetRowCount(int rowCount) => _rowCount = rowCount;

    public int GetRowCount() => _rowCount;

    public void SetData(string data) => _data = data;

    /// <summary>
    /// Null until SetData is called.
    /// </summary>
    public string GetData() => _data;

    public void SetSchema(string schema) => _schema = schema;

    public string GetSchema() => _schema;

    /// <summary>
    /// While no model list is stored, each call returns a new empty list, so items added to that
    /// list are not kept.
    /// </summary>
    public IList<DynamicModel> GetModels() => _models ?? new List<DynamicModel>();

    public void SetName(string name) => _name = name;

    public string GetName() => _name;

    public void SetSqlText(string sqlText) => _sqlText = sqlText;

    public string GetSqlText() => _sqlText;

    /// <summary>
    /// The statement and arguments a failed retrieve ran, for its report.
    /// </summary>
    public string ErrorSql
    {
        // ErrorSql reads and writes the _errorText field, and no other member of the class touches
        // it.
        get => _errorText;
        set => _errorText = value;
    }

    /// <summary>
    /// Unset until assigned, so it reads as null by default.
    /// </summary>
    public object[] ErrorArguments { get; set; }
}
