/*
 * Holds a DataTable and a changed-only flag for a data packer, and renders the table on demand.
 * JSON and XML go through the DataTable export extensions, and any other format throws
 * NotSupportedException. Value returns the table itself, not its text.
 */
using System;
using System.Data;

namespace RalmeLia.Data;

internal class DataTablePackerFormater : IDataPackerFormater
{
    private readonly bool _changedOnly;
    private readonly DataTable _dataTable;

    public DataTablePackerFormater(DataTable dataTable, bool changedOnly)
    {
        _dataTable = dataTable;
        _changedOnly = changedOnly;
    }

    public object Value { get { return _dataTable; } }

    public string Format(DataFormat format)
    {
        switch (format)
        {
            case DataFormat.Json:
                return _dataTable.ExportJson(_changedOnly);
            case DataFormat.Xml:
                return _dataTable.ExportXml(_changedOnly);
            default:
                throw new NotSupportedException(format.ToString());
        }
    }
}
