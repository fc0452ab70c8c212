using System.Collections.Generic;
using RalmeLia.Data;

/// <summary>
/// Holds one formatted data page; the row, page and column counters describe that page.
/// </summary>
internal sealed class DataFormatResponse : ResultBase
{
    private DataFormat dataFormat;
    private string content;
    private int rowCount;
    private int startRow;
    private int endRow;
    private int pageSize;
    private int pageIndex;
    private int columnCount;
    private string syntax;
    private DataWindowState state = new DataWindowState();
    private readonly List<object> executedCommands = new List<object>();
    private int updateFailModelBuffer;
    private int updateFailModelRowId;
    private int rowsInserted;
    private int rowsUpdated;
    private int rowsDeleted;

    /// <summary>
    /// The rows the update touched; -1 when it failed.
    /// </summary>
    public int AffectedRowCount
    {
        get => rowCount;
        set => rowCount = value;
    }

    /// <summary>
    /// The buffers sent back after the update, then the results of the child DataWindows.
    /// </summary>
    public List<object> ExecutedCommands => executedCommands;

    public string SqlText
    {
        get => syntax;
        set => syntax = value;
    }

    /// <summary>
    /// Where the row that failed the update stands: its buffer (1 primary, 2 filter, 3 delete) and
    /// its row id.
    /// </summary>
    public int UpdateFailModelBuffer
    {
        get => updateFailModelBuffer;
        set => updateFailModelBuffer = value;
    }

    public int UpdateFailModelRowId
    {
        get => updateFailModelRowId;
        set => updateFailModelRowId = value;
    }

    public void SetRowCounts(int inserted, int updated, int deleted)
    {
        rowsInserted = inserted;
        rowsUpdated = updated;
        rowsDeleted = deleted;
    }

    public object GetResultSetData() => executedCommands;

    public DataFormat GetDataFormat() => dataFormat;

    public int GetDwBuffer() => updateFailModelBuffer;

    public int GetRowId() => updateFailModelRowId;

    public string GetSqlSyntax() => syntax;

    public int GetRowsInserted() => rowsInserted;

    public int GetRowsUpdated() => rowsUpdated;

    public int GetRowsDeleted() => rowsDeleted;
}
