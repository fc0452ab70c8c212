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
}
