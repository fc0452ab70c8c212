namespace DallaVo.Data;

/// <summary>
///     Provides data for the Retrieve events of a DW object.
/// </summary>
public class DwRetrieveEventArgs : EventArgs
{
    /// <summary>
    ///     Construct DwRetrieveEventArgs
    /// </summary>
    /// <param name="rowCount">Row Retrieved</param>
    public DwRetrieveEventArgs(int rowCount)
    {
        // RowCount has an internal setter, so the library can correct it after construction while
        // handlers only read it.
        RowCount = rowCount;
    }

    /// <summary>
    ///     Indicating that the data buffer should be reset
    /// </summary>
    public bool IsResetBuffer { get; set; }

    /// <summary>
    ///     Indicating whether the event should be canceled
    /// </summary>
    public bool IsCancel { get; set; }

    /// <summary>
    ///     Indicating Row Retrieved
    /// </summary>
    public int RowCount { get; internal set; }
}
