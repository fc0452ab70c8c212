using System.Collections.Generic;
using System.Linq;
using DallaVo.Data;

internal sealed partial class DataWindowUpdater
{
    /// <summary>
    /// Keeps the rows the update inserted, changed and deleted.
    /// </summary>
    private static void Store_UpdateEnd(HandlerContext<WindowUpdateRequest, DataFormatResponse> context, object sender, DwUpdateEventArgs args)
    {
        context.Result.SetRowCounts(args.RowsInserted, args.RowsUpdated, args.RowsDeleted);
    }

    /// <summary>
    /// The rows of the drop-down DataWindows of the store's columns, as they stand after the
    /// update.
    /// </summary>
    private static IEnumerable<object> GetDataWindowResults(IDataStoreBase store)
    {
        return store.DwMeta.Columns
            .Where(column => column.Edit?.Style == DwEditStyle.Dddw)
            .Select(column => store.GetChild(column.Name))
            .Where(child => child is not null)
            .Select(child => (object)child.ExportJson())
            .ToList();
    }
}
