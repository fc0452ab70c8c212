using System.Collections.Generic;
using RalmeLia.Data;

/// <summary>
/// Reads what a data source gives a dynamic SQL result, one value after the other: its SQL code,
/// data format, row count, data, column count, columns and affected rows.
/// </summary>
internal sealed class DataSourceReader
{
    private readonly Queue<object> _values = new Queue<object>();

    public DataSourceReader(IDynamicDataSource source)
    {
        _values.Enqueue(source?.GetSqlCode() ?? 0);
        _values.Enqueue(source?.GetDataFormat() ?? DataFormat.Json);
        _values.Enqueue(source?.GetSqlNRows() ?? 0);
        _values.Enqueue(source?.GetFetchingContent() ?? string.Empty);
        _values.Enqueue(source?.GetColumnCount() ?? 0);
        _values.Enqueue(source?.GetColumnsData() ?? string.Empty);
        _values.Enqueue(source?.GetSqlNRows() ?? 0);
    }

    private object Next() => _values.Count > 0 ? _values.Dequeue() : null;

    public int ReadInt32() => Next() is int value ? value : 0;

    public int ReadCount() => ReadInt32();

    public DataFormat ReadDataFormat() => Next() is DataFormat value ? value : DataFormat.Json;

    public string ReadString() => Next() as string ?? string.Empty;

    public string ReadText() => ReadString();

    public string ReadColumnText() => ReadString();

    public void EndRead() => _values.Clear();

    public void Complete() => EndRead();
}
