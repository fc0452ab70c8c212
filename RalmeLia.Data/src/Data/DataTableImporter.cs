/*
 * Fills a DataTable from formatted text. A read formatter yields one model entry per record, and
 * each entry becomes a new row. When the table has no columns, the first entry defines them, with
 * each column's type taken from that entry's value.
 */
using System;
using System.Data;

namespace RalmeLia.Data;

internal class DataTableImporter : IDataTableImporter
{
    private readonly DataTable _dataTable;

    public DataTableImporter(DataTable dataTable)
    {
        _dataTable = dataTable;
    }

    public int Import(string raw, DataFormat format, DataFormatSetting? setting = null)
    {
        IDataReadFormater<object?> formater = DataFormaterFactory.GetReadFormater(raw, format, setting);

        ImportSimpleRows(formater);
        // This is the table's total row count, so rows already present before the call are
        // included.
        return _dataTable.Rows.Count;
    }

    private void ImportSimpleRows(IDataReadFormater<object?> formater)
    {
        foreach (IModelEntry<object?> entry in formater.GetModelEntries())
        {
            // Columns are created only from the first entry, so properties that appear only in
            // later entries never get a column.
            if (_dataTable.Columns.Count < 1)
            {
                ImportMetaColumns(entry);
            }

            DataRow row = _dataTable.NewRow();
            foreach (string propertyName in entry.Properties)
            {
                // A null value is stored as DBNull.Value, the DataTable marker for a missing
                // value.
                row[propertyName] = entry.GetCurrentValue(propertyName) ?? DBNull.Value;
            }
            _dataTable.Rows.Add(row);
        }
    }

    private void ImportMetaColumns(IModelEntry<object?> entry)
    {
        foreach (string propertyName in entry.Properties)
        {
            // For example, a first value of 5 makes an Int32 column, while a null first value
            // makes an object column.
            Type type = entry.GetCurrentValue(propertyName)?.GetType() ?? typeof(object);
            DataColumn column = new DataColumn(propertyName, type);
            _dataTable.Columns.Add(column);
        }
    }
}
