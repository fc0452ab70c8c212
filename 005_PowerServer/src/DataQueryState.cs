using System.Collections.Generic;

using DallaVo.Data;

using RalmeLia.Data;

/// <summary>
/// Holds the state of a data query: rows and page size, column data and format, the DW buffer, the
/// data store and the models.
/// </summary>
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
}
