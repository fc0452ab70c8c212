/// <summary>
/// Result that carries only a row count.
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
}
