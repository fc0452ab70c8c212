namespace DallaVo.Data;

/// <summary>
///     Provides data for the Update, Deleting and Deleted events of a DW object.
/// </summary>
public class DwUpdateEventArgs : EventArgs
{
    /// <summary>
    ///     Construct DwUpdateEventArgs.
    /// </summary>
    public DwUpdateEventArgs()
    {
    }

    /// <summary>
    ///     Construct DwUpdateEventArgs.
    /// </summary>
    /// <param name="rowsInserted">Actual rows inserted.</param>
    /// <param name="rowsUpdated">Actual rows updated.</param>
    /// <param name="rowsDeleted">Actual rows deleted.</param>
    public DwUpdateEventArgs(int rowsInserted, int rowsUpdated, int rowsDeleted)
    {
        // The counts have internal setters, so the parameterless constructor can leave them at
        // zero and the library can fill them in later.
        RowsInserted = rowsInserted;
        RowsUpdated = rowsUpdated;
        // Handlers can only read these counts; cancelling is done through IsCancel.
        RowsDeleted = rowsDeleted;
    }

    /// <summary>
    ///     Actual rows inserted
    /// </summary>
    public int RowsInserted { get; internal set; }

    /// <summary>
    ///     Actual rows updated
    /// </summary>
    public int RowsUpdated { get; internal set; }

    /// <summary>
    ///     Actual rows deleted
    /// </summary>
    public int RowsDeleted { get; internal set; }

    /// <summary>
    ///     Indicating whether the event should be canceled.
    /// </summary>
    public bool IsCancel { get; set; }
}
