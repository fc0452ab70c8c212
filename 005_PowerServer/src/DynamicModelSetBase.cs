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

    protected DynamicModelSetBase(IReadOnlyList<DynamicModel> o, int id, DataFormat format)
    {
        _id = id;

        // A null list becomes empty so the row count is zero.
        records = o ?? new List<DynamicModel>();
        _rowCount = records.Count;

        _format = format;
        if (_rowCount > 0)
        {
            // The property count comes from the first record only and stays zero when there are no
            // rows.
            _propertyCount = (short)records[0].PropertyCount;
        }

        var converter = DataFormatHandlers.Create(format);
        // Columns are prepared before rows, using the converter for the chosen format.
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
}
