namespace DallaVo.Data;

/// <summary>
///     Provides data for the RowChanging and RowChanged events of a DW object.
/// </summary>
public class DwRowChangeEventArgs : EventArgs
{
    /// <summary>
    ///     Construct DwRowChangeEventArgs.
    /// </summary>
    /// <param name="index">Index of row being changed.</param>
    /// <param name="action">Action that is performed on the row.</param>
    public DwRowChangeEventArgs(int index, DwRowAction action)
    {
        // Only IsCancel is settable by handlers; IsSuccess is set internally once the action has
        // been processed.
        Action = action;
        // Index is the row position at the time the event is raised, not a row id.
        Index = index;
    }

    /// <summary>
    ///     Gets or sets a value that indicates whether the action being performed on the row should be cancelled.
    /// </summary>
    public bool IsCancel { get; set; }

    /// <summary>
    ///     Indicating whether the Action has been successfully processed
    /// </summary>
    public bool IsSuccess { get; internal set; }

    /// <summary>
    ///     Gets the index of the row being changed.
    /// </summary>
    public int Index { get; }


    /// <summary>
    ///     Gets the action being performed on the row.
    /// </summary>
    public DwRowAction Action { get; }
}
