/*
 * Fills a DataTable from serialized text. When the read formatter reports no meta columns, the
 * whole job goes to DataTableImporter. Otherwise columns are built from the meta columns, but only
 * if the table has none yet, and then rows are added with their row states restored. Import
 * returns the table's total row count afterwards, which includes any rows the table already held.
 */
using System.Data;
using RalmeLia.Data;

namespace DallaVo.Data;

internal class DwDataTableImporter : IDataTableImporter
{
    private readonly DataTable _dataTable;

    public DwDataTableImporter(DataTable dataTable)
    {
        _dataTable = dataTable;
    }

    public int Import(string raw, DataFormat format, DataFormatSetting? setting = null)
    {
        var formater = DwDataFormaterFactory.GetReadFormater(raw, format, setting, false);
        var metaColumns = formater.GetMetaColumns();
        if (metaColumns == null)
        {
            new DataTableImporter(_dataTable).Import(raw, format, setting);
        }
        else
        {
            // An existing schema is kept as it is and is not compared with the incoming columns. A
            // row value naming a column the table lacks makes the row fill throw.
            if (_dataTable.Columns.Count < 1)
            {
                ImportMetaColumns(formater, metaColumns, setting);
            }

            ImportRows(formater, setting);
        }

        return _dataTable.Rows.Count;
    }

    private void ImportMetaColumns(IDataReadFormater<dynamic> formater, IDictionary<string, MetaColumn> metaColumns, DataFormatSetting? setting)
    {
        _dataTable.TableName = formater.Name;
        // Columns are added in Index order, keeping only indexes from StartProperty up to
        // EndProperty, and a negative EndProperty leaves the top open. For example, Start 1 and
        // End -1 keep indexes 1, 2, 3 and so on, while Start 0 and End 1 keep 0 and 1.
        foreach (var metaColumn in metaColumns.OrderBy(x => x.Value.Index))
        {
            if (setting == null || (metaColumn.Value.Index >= setting.StartProperty &&
                                    (setting.EndProperty < 0 || metaColumn.Value.Index <= setting.EndProperty)))
            {
                var type = Type.GetType(metaColumn.Value.DataType);
                // DataColumn does not accept Nullable<T> types, so the underlying type is used and
                // nulls are stored as DBNull instead.
                type = Nullable.GetUnderlyingType(type) ?? type;
                var column = new DataColumn(metaColumn.Key, type!);
                _dataTable.Columns.Add(column);
            }
        }
    }

    private void ImportRows(IDwDataReadFormater<dynamic> formater, DataFormatSetting? setting)
    {
        foreach (var dynamicModel in formater.GetModelEntries(DwBuffer.Primary))
        {
            // An entry with no properties adds no row.
            if (dynamicModel.Properties.Count() > 0)
            {
                var dataRow = _dataTable.NewRow();
                foreach (var property in dynamicModel.Properties)
                {
                    dataRow[property] = ConvertValue(dynamicModel.GetCurrentValue(property), property) ?? DBNull.Value;
                }
                _dataTable.Rows.Add(dataRow);
                // This runs after Rows.Add because the state changes below need the row to be
                // attached to the table.
                SetRowState(dynamicModel, dataRow);
            }
        }
    }

    private object? ConvertValue(object? value, string propertyName)
    {
        if (value == null)
        {
            return value;
        }

        if (_dataTable.Columns[propertyName].DataType == typeof(byte[]))
        {
            // byte[] column values arrive as base64 text and are decoded here.
            return Convert.FromBase64String((string)value);
        }

        return value;
    }
    
    protected void SetRowState(IModelEntry<dynamic> modelEntry, DataRow dataRow)
    {
        // AcceptChanges first makes the freshly added row Unchanged, since SetModified and
        // SetAdded only work from that state. Delete on an Unchanged row marks it Deleted but
        // leaves it in the table. Any other model state leaves the row Unchanged.
        dataRow.AcceptChanges();
        switch (modelEntry.ModelState)
        {
            case ModelState.Modified:
                dataRow.SetModified();
                break;
            case ModelState.NewModified:
                dataRow.SetAdded();
                break;
            case ModelState.Deleted:
                dataRow.Delete();
                break;
        }
    }
}
