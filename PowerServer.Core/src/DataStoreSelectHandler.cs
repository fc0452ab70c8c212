/*
 * Handles a data payload request. It builds a DataStore for the target, runs its select, and fills
 * a DataQueryState with the row count, the first row's id, the formatted columns and the exported
 * rows. The result is created as successful and attached to the context before the store is
 * created, so the later steps can write to context.Result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;
using Microsoft.Extensions.DependencyInjection;

[RegisterFor(typeof(DataPayloadRecord))]
internal sealed class DataStoreSelectHandler : ProcedureHandler<DataPayloadRecord, DataQueryState>
{
    private readonly IDataStoreFactory dataStoreFactory;
    public DataStoreSelectHandler(System.IServiceProvider requestServices)
        : base(requestServices)
    {
        this.dataStoreFactory = serviceProvider.GetRequiredService<IDataStoreFactory>();
    }
    protected override async Task ExecuteQueryInternal(HandlerContext<DataPayloadRecord, DataQueryState> context, CancellationToken token)
    {
        var result = new DataQueryState() { IsSuccess = true };
        result.SetDataFormat(context.GetTarget().GetDataFormat());
        context.Result = result;
        var dataStore = this.dataStoreFactory.Create(context.GetTarget(), context.GetDataContext());
        context.Result.SetDataStore(dataStore);
        context.Result.SetSqlSelect(dataStore.GetSqlSelect());
        context.ExecuteNamedStatement(context.Result.GetSqlSelect(), context.GetTarget().GetParameters());
        // Imports text built from two resolved strings around the procedure name into the primary
        // buffer, as JSON.
        DataStoreHelpers.ApplyStatement(dataStore,
            $"{StringResolver.Resolve(-1034290148)}{context.GetTarget().GetProcedureName()}{StringResolver.Resolve(-1034290169)}",
            DwBuffer.Primary);
        context.Result.SetRowCount(dataStore.RowCount);
        // Checked before the reselect, which needs row 0 to exist; zero rows fails with the
        // no-data message.
        if (context.Result.GetRowCount() == 0)
        {
            throw new InvalidOperationException(Messages.NoDataFound());
        }
        await dataStore.ReselectRowAsync(0, token);
        context.Result.SetRowId(dataStore.GetRowIdFromRow(0, DwBuffer.Primary));
        var columns = DataStoreHelpers.GetColumns(dataStore);
        context.Result.SetColumnCount(columns.Count());
        var formatHandler = DataFormatHandlers.Get(context.GetTarget().GetDataFormat());
        context.Result.SetColumnsData(formatHandler.FormatColumns(columns));
        // ExportRows throws for any format but JSON and writes primary rows 0 to min(limit, count)
        // − 1, so a limit of 50 with 120 rows gives rows 0 to 49.
        context.Result.SetResponseData(DataStoreHelpers.ExportRows(dataStore, context.Result.GetDataFormat(), context.GetTarget().GetRowLimit()));
        context.ReportError(context.Result.GetColumnCount(), context.Result.GetRowCount());
    }
}
