/*
 * Serializes a DataTable to text. Export builds a write formatter from the column names and types,
 * then writes the table name and meta columns, the rows and the end marker, and returns the
 * formatter's accumulated text. The three write steps run in that order on the one formatter.
 */
using System.Data;
using RalmeLia.Data;

namespace DallaVo.Data;

internal class DwDataTableExporter : IDataTableExporter
{
    private readonly DataTable _dataTable;

    public DwDataTableExporter(DataTable dataTable)
    {
        _dataTable = dataTable;
    }

    public string Export(bool changedOnly, DataFormat format, DataFormatSetting? setting = null)
    {
        var formater = DwDataFormaterFactory.GetWriteFormater(GetProperties(), DataTextFormat.MSStandard, format, setting);
        ExportMetaColumns(formater, setting);
        ExportRows(changedOnly, formater, setting);
        ExportEnd(formater);
        return formater.ToString();
    }

    private IDictionary<string, Type> GetProperties()
    {
        IDictionary<string, Type> properties = new Dictionary<string, Type>();
        foreach (DataColumn column in _dataTable.Columns)
        {
            // The name-to-type map is what the formatter factory uses to build the formatter, so
            // it follows the table's column order.
            properties.Add(column.ColumnName, column.DataType);
        }

        return properties;
    }

    private void ExportMetaColumns(IDataWriteFormater<dynamic> formater, DataFormatSetting? setting)
    {
        formater.WriteName(_dataTable.TableName);
        // Without a setting, or when a range end is unset on it, -1 is passed for that end of the
        // property range.
        formater.WriteMetaColumns(setting?.StartProperty ?? -1, setting?.EndProperty ?? -1);
    }

    private void ExportRows(bool changeOnly, IDwDataWriteFormater<dynamic> formater, DataFormatSetting? setting)
    {
        // Rows go to the primary buffer. changeOnly and the setting are handed to the reader that
        // supplies the row entries.
        var rowEntryReader = new DataTableModelEntryLazyReader<dynamic>(_dataTable.Rows, _dataTable.Columns, changeOnly, setting);
        formater.WriteRows(DwBuffer.Primary, rowEntryReader);
    }

    private void ExportEnd(IDwDataWriteFormater<dynamic> formater)
    {
        formater.WriteEnd();
    }
}
