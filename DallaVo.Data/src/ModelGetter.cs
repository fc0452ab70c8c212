/*
 * Reads column values from one data row for a meta object. Column positions are shifted down by
 * Offset, and column names are mapped through the meta object to table column names before the row
 * is read. Every typed getter funnels into the generic GetItem, which converts the raw value with
 * Utils.ChangeType.
 */
using RalmeLia.Commons;

namespace DallaVo.Data;

internal class ModelGetter : IModelGetter
{
    public ModelGetter()
    {
    }

    public ModelGetter(IDwDataRow row, IDwMeta dataObject, short offset)
    {
        Row = row;
        DataObject = dataObject;
        Offset = offset;
    }

    #region IModelGetter Members

    /// <summary>
    /// Value and RowId read through to the wrapped row on each access rather than keeping their own
    /// values.
    /// </summary>
    public object Value => Row.Value;
    internal IDwMeta DataObject { get; }
    internal short Offset { get; }
    internal IDwDataRow Row { get; }

    public int RowId => Row.Id;

    /// <summary>
    /// Shifts the index by Offset, reads the raw value, then converts it to TValue; the cast throws
    /// if the converted value is not a TValue.
    /// </summary>
    public TValue GetItem<TValue>(short column, bool isOriginalValue = false)
    {
        return (TValue)Utils.ChangeType(Row.GetValue(CheckColumnIndex(column)), typeof(TValue));
    }

    /// <summary>
    /// Names are resolved through CheckColumnName first, so a name known to the meta object reaches
    /// the row as the table's own column name.
    /// </summary>
    public TValue GetItem<TValue>(string column, bool isOriginalValue = false)
    {
        column = CheckColumnName(column);
        return (TValue)Utils.ChangeType(Row.GetValue(column), typeof(TValue));
    }

    public object GetItem(short column, bool isOriginalValue = false)
    {
        return Row.GetValue(CheckColumnIndex(column));
    }

    public object GetItem(string column, bool isOriginalValue = false)
    {
        column = CheckColumnName(column);
        return Row.GetValue(column);
    }

    /// <summary>
    /// Each typed accessor below delegates to GetItem with a nullable target type, so all of them
    /// share the same conversion rules and column resolution.
    /// </summary>
    public bool? GetItemBoolean(short column, bool isOriginalValue = false)
    {
        return GetItem<bool?>(column, isOriginalValue);
    }

    public bool? GetItemBoolean(string column, bool isOriginalValue = false)
    {
        return GetItem<bool?>(column, isOriginalValue);
    }

    public DateTime? GetItemDate(short column, bool isOriginalValue = false)
    {
        return GetItem<DateTime?>(column, isOriginalValue);
    }

    public DateTime? GetItemDate(string column, bool isOriginalValue = false)
    {
        return GetItem<DateTime?>(column, isOriginalValue);
    }

    public DateTime? GetItemDateTime(short column, bool isOriginalValue = false)
    {
        return GetItem<DateTime?>(column, isOriginalValue);
    }

    public DateTime? GetItemDateTime(string column, bool isOriginalValue = false)
    {
        return GetItem<DateTime?>(column, isOriginalValue);
    }

    public decimal? GetItemDecimal(short column, bool isOriginalValue = false)
    {
        return GetItem<decimal?>(column, isOriginalValue);
    }

    public decimal? GetItemDecimal(string column, bool isOriginalValue = false)
    {
        return GetItem<decimal?>(column, isOriginalValue);
    }

    public double? GetItemNumber(short column, bool isOriginalValue = false)
    {
        return GetItem<double?>(column, isOriginalValue);
    }

    public double? GetItemNumber(string column, bool isOriginalValue = false)
    {
        return GetItem<double?>(column, isOriginalValue);
    }

    public string? GetItemString(short column, bool isOriginalValue = false)
    {
        return GetItem<string?>(column, isOriginalValue);
    }

    public string? GetItemString(string column, bool isOriginalValue = false)
    {
        return GetItem<string?>(column, isOriginalValue);
    }

    public TimeSpan? GetItemTime(short column, bool isOriginalValue = false)
    {
        return GetItem<TimeSpan?>(column, isOriginalValue);
    }

    public TimeSpan? GetItemTime(string column, bool isOriginalValue = false)
    {
        return GetItem<TimeSpan?>(column, isOriginalValue);
    }

    #endregion


    /// <summary>
    /// Maps a name found in DataObject.Columns to the table column with the same ID and returns
    /// that column's name; names absent from Columns pass through unchanged, and a found column
    /// with no table match throws KeyNotFoundException.
    /// </summary>
    private string CheckColumnName(string columnName)
    {
        var column = DataObject.Columns.Find(columnName);

        if (column != null)
        {
            var dwColumn = DataObject.DataWindow.Table.FindColumnById(column.ID);
            if (dwColumn != null)
                return dwColumn.Name;

            throw new KeyNotFoundException($"Column '{columnName}' not found.");
        }

        return columnName;
    }

    /// <summary>
    /// With the default offset of 1 set by the grouping constructors, column 1 reads row index 0.
    /// </summary>
    private short CheckColumnIndex(short index)
    {
        // Subtracts Offset from the index, for example index 5 with offset 2 gives 3.
        return (short)(index - Offset);
    }
}
