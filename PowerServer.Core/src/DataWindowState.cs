using System.Collections.Generic;
using PowerServer.Core;

/// <summary>
/// Holds row data and pending update data, both starting empty rather than null.
/// </summary>
internal sealed class DataWindowState
{
    private IList<object[]> rows = new List<object[]>();
    private RequestDataWindowUpdateData updateData = new RequestDataWindowUpdateData();

    public DataWindowState()
    {
    }

    public DataWindowState(RequestDataWindowUpdateData updateData)
    {
        this.updateData = updateData ?? new RequestDataWindowUpdateData();
    }

    /// <summary>
    /// The rows to set on a store before its update, one value for each column.
    /// </summary>
    public IList<object[]> GetRows() => rows;
}
