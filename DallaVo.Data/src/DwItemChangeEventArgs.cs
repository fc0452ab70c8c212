namespace DallaVo.Data;

/// <summary>
///     Provides data for the ItemChanging and ItemChanged events of a DW object.
/// </summary>
public class DwItemChangeEventArgs : EventArgs
{
    /// <summary>
    ///     Construct DwItemChangeEventArgs
    /// </summary>
    /// <param name="column">Changed column</param>
    /// <param name="index">Index of changed data buffer</param>
    /// <param name="rowId">Id of changed row</param>
    /// <param name="value">The new value of the item.</param>
    public DwItemChangeEventArgs(IDwColumn column, int index, long rowId,
        object value)
    {
        // The arguments are stored as given, with no null or range check on the column, index or
        // row id.
        Column = column;
        Index = index;
        // RowId identifies the row itself, while Index is its position in the data buffer at the
        // time of the change.
        RowId = rowId;
        NewValue = value;
    }

    /// <summary>
    ///     Indicating whether the event should be canceled.
    /// </summary>
    public bool IsCancel { get; set; }


    /// <summary>
    ///     The changed column.
    /// </summary>
    public IDwColumn Column { get; }

    /// <summary>
    ///     Gets the new value of the item.
    /// </summary>
    public object NewValue { get; }


    /// <summary>
    ///     Gets the index of the row being changed.
    /// </summary>
    public int Index { get; }


    /// <summary>
    ///     Get Id of changed row
    /// </summary>
    public long RowId { get; }
}
