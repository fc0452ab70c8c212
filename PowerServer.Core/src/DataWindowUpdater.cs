/*
 * Handles a window update request by one of two paths, chosen by the target's IsScriptExecution
 * flag, then reports the affected row count. The data window path builds a store from the request
 * and records its select SQL. It loads the window state and the delete, primary, filter and
 * compute rows, then runs the update with an UpdateEnd handler attached, and on success exports
 * the buffers back into the response. On a ModelUpdateException it records the first failed row's
 * buffer, row id and SQL error details instead. The script path either runs resolved SQL directly
 * or imports the syntax into a new store and updates it.
 */
using DallaVo.Data;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Core;
using RalmeLia.Data;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

[RegisterFor(typeof(WindowUpdateRequest))]
internal sealed partial class DataWindowUpdater : ProcedureHandler<WindowUpdateRequest, DataFormatResponse>
{
    /// <summary>
    /// Resolved once in the constructor and shared by both paths to create stores.
    /// </summary>
    private readonly IDataStoreFactory storeCreator;

    public DataWindowUpdater(IServiceProvider serviceProvider) : base(serviceProvider)
    {
        // GetRequiredService throws when no IDataStoreFactory is registered, so a missing
        // registration fails at construction rather than on the first request.
        this.storeCreator = this.serviceProvider.GetRequiredService<IDataStoreFactory>();
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<WindowUpdateRequest, DataFormatResponse> context, CancellationToken cancellationToken = default)
    {
        if (context.GetTarget().IsScriptExecution)
            await ExecuteOrImportAsync(context, cancellationToken);
        else
            await UpdateDataWindowAsync(context, cancellationToken);

        // Both paths assign a new context.Result first, so this reads the current call's count,
        // which is -1 when a model update failed.
        context.ReportStatus(context.Result.AffectedRowCount);
    }

    private async Task UpdateDataWindowAsync(HandlerContext<WindowUpdateRequest, DataFormatResponse> context, CancellationToken cancellationToken = default)
    {
        // A new response per call, so no fields carry over from an earlier result.
        context.Result = new DataFormatResponse();
        IDataStoreBase store = storeCreator.Create((SqlCommandBase)context.GetTarget(), context.GetDataContext());
        // This select text stays in the response unless a failing DbExecuteException replaces it
        // with its own SQL.
        context.Result.SqlText = store.GetSqlSelect();
        context.ExecuteNamedStatement(context.Result.SqlText, new object[0]);

        // Window state is loaded first, then each row set goes into its matching buffer; compute
        // rows are loaded without a buffer argument.
        DataStoreHelpers.Load(store, context.GetTarget().DataWindowState);
        DataStoreHelpers.Load(store, context.GetTarget().UpdateData.DeleteRows, DwBuffer.Delete);
        DataStoreHelpers.Load(store, context.GetTarget().UpdateData.PrimaryRows, DwBuffer.Primary);
        DataStoreHelpers.Load(store, context.GetTarget().UpdateData.FilterRows, DwBuffer.Filter);
        DataStoreHelpers.Load(store, context.GetTarget().UpdateData.ComputeRows);

        // Kept in a variable so the finally block can detach the same delegate; otherwise the
        // store would keep a handler capturing this context.
        DwEventHandler<object, DwUpdateEventArgs> updateEnd = (sender, args) => Store_UpdateEnd(context, sender, args);
        store.UpdateEnd += updateEnd;
        try
        {
            context.Result.AffectedRowCount = await store.UpdateAsync(cancellationToken);
        }
        catch (ModelUpdateException err)
        {
            context.Result.FailedException = err;

            if (err.UpdateFailedModels != null && err.UpdateFailedModels.Count > 0)
            {
                // Only the first failed model is mapped back to its row, and GetDwRow also reports
                // which buffer holds it.
                var row = ((DataStoreBase)store).DataSource.GetDwRow(err.UpdateFailedModels.FirstOrDefault(), out DwBuffer buffer);
                // Response buffer codes: Primary gives 1, Filter gives 2, any other buffer such as
                // Delete gives 3.
                context.Result.UpdateFailModelBuffer = buffer switch
                {
                    DwBuffer.Primary => 1,
                    DwBuffer.Filter => 2,
                    _ => 3
                };
                // -1 when no row was found or the row has no id.
                context.Result.UpdateFailModelRowId = row?.Id == null ? -1 : row.Id;

                context.Result.IsSuccess = false;
                context.Result.AffectedRowCount = -1;
                // SQL details are copied only for a DbExecuteException; the database code is
                // mapped only when that exception wraps another one.
                if (err.InnerException is DbExecuteException sqlErr)
                {
                    context.Result.SqlText = sqlErr.SqlText;
                    if (sqlErr.InnerException != null)
                        context.Result.SqlDbCode = SqlErrorMapper.ToDbCode(sqlErr);
                    context.Result.SqlErrText = sqlErr.Message;
                }
            }
            // Returning here skips the row export and the IsSuccess = true at the end.
            return;
        }
        finally
        {
            store.UpdateEnd -= updateEnd;
        }

        var repResult = new RequestDataWindowUpdateData();
        // Rows are exported only when some column reports ID 4; otherwise an empty update
        // entry is still added.
        bool hasKeyColumn = store.DwMeta.DataWindow.Table.Columns.Any(indx => indx.ID == 4);
        // The count check also skips export when UpdateAsync itself returns -1.
        if (context.Result.AffectedRowCount > -1 && hasKeyColumn)
        {
            var rowHandler = new DwStandardRowExporter(store);
            string primaryRows = rowHandler.Export(DwBuffer.Primary);
            string deletedRows = rowHandler.Export(DwBuffer.Delete);
            string filterRows = rowHandler.Export(DwBuffer.Filter);

            repResult.DeleteRows = deletedRows;
            repResult.FilterRows = filterRows;
            repResult.PrimaryRows = primaryRows;
        }
        context.Result.ExecutedCommands.Add(repResult);
        // The update entry always comes first, followed by whatever GetDataWindowResults returns
        // for the store.
        context.Result.ExecutedCommands.AddRange(GetDataWindowResults(store));

        context.Result.IsSuccess = true;
    }

    private async Task ExecuteOrImportAsync(HandlerContext<WindowUpdateRequest, DataFormatResponse> context, CancellationToken cancellationToken = default)
    {
        // IsSuccess is set up front; an exception from either branch propagates instead of
        // clearing it.
        context.Result = new DataFormatResponse() { IsSuccess = true };

        if (context.GetTarget().UsingSqlInString)
        {
            // The SQL is resolved from SyntaxOrTable and ParameterText, passed to
            // ExecuteNamedStatement with its parameters, then executed, and the executor's return
            // becomes the affected count.
            string sql = ResolveProcedureName(context.GetTarget().SyntaxOrTable, string.Empty, context.GetTarget().ParameterText, context.GetDataContext());
            context.ExecuteNamedStatement(sql, context.GetTarget().DbParameters);
            context.Result.AffectedRowCount = await context.GetDataContext().SqlExecutor.PbExecuteAsync(sql, context.GetTarget().DbParameters, cancellationToken);
        }
        else
        {
            context.ExecuteStatement(new string[] { context.GetTarget().Syntax });
            // The store gets the request's data context before the import, then the Syntax text is
            // imported in the target's table orientation and written by UpdateAsync.
            IDataStoreBase store = storeCreator.Create(context.GetTarget().SyntaxOrTable, context.GetTarget().Options);
            store.DataContext = context.GetDataContext();
            store.GetDataImporter(context.GetTarget().TableOrientation).Import(context.GetTarget().Syntax);
            context.Result.AffectedRowCount = await store.UpdateAsync(cancellationToken);
        }
    }
}
