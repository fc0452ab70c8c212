using DallaVo.Data;
using RalmeLia.Data;
using System.Collections.Generic;

/// <summary>
/// Per-query state with no members beyond its fields.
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

    #endregion

    #region [ Ctors ]

    public DynamicQueryState()
    {
    }

    #endregion
}
