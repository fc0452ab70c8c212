using System.Collections.Generic;
using PowerServer.Core;

/// <summary>
/// Holds row data and pending update data, both starting empty rather than null.
/// </summary>
internal sealed class DataWindowState
{
    private IList<object[]> rows = new List<object[]>();
    private RequestDataWindowUpdateData updateData = new RequestDataWindowUpdateData();
}
