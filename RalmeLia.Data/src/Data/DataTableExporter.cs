/*
 * Serializes a DataTable into formatted text. Column names and types become the writer's model,
 * rows are streamed through a lazy model-entry reader, and the writer is closed before its text is
 * taken. The row range, column range and changed-only filtering are all applied by that reader.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data;

internal class DataTableExporter : IDataTableExporter
{
    private readonly DataTable _dataTable;

    public DataTableExporter(DataTable dataTable)
    {
        _dataTable = dataTable;
    }

    public string Export(bool changedOnly, DataFormat format, DataFormatSetting? setting = null)
    {
        if (_dataTable.Rows.Count > 0)
        {
            IDataWriteFormater<object?> formater = DataFormaterFactory.GetWriteFormater(GetProperties(), format, setting);
            // Rows must be written before WriteEnd, and WriteEnd must run before ToString, or the
            // output lacks its closing structure.
            ExportRows(changedOnly, formater, setting);
            ExportEnd(formater);
            return formater.ToString();
        }
        // A table with no rows returns this literal for every format, XML included, without
        // building a formatter or checking the setting.
        return "[]";
    }

    private IDictionary<string, Type> GetProperties()
    {
        IDictionary<string, Type> properties = new Dictionary<string, Type>();
        foreach (DataColumn column in _dataTable.Columns)
        {
            properties.Add(column.ColumnName, column.DataType);
        }
        return properties;
    }

    private void ExportRows(bool changeOnly, IDataWriteFormater<object?> formater, DataFormatSetting? setting)
    {
        var reader = new DataTableModelEntryLazyReader<object>(_dataTable.Rows, _dataTable.Columns, changeOnly, setting);
        formater.WriteRows(reader);
    }

    private void ExportEnd(IDataWriteFormater<object?> formater)
    {
        formater.WriteEnd();
    }
}
