/// <summary>
/// Result that stores one row count, set through SetRowsAffect and read through GetRowCount.
/// </summary>
internal sealed class RowCountState : ResultBase
{
    #region [ Fields ]

    private int _rowCount;

    #endregion

    #region [ Ctors ]

    public RowCountState()
    {
    }

    #endregion

    public void SetRowsAffect(int rowCount) => _rowCount = rowCount;

    public int GetRowCount() => _rowCount;
}
