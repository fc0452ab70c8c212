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
    /// Created once from the service provider and reused for every request this handler serves.
    /// </summary>
    private readonly IDataStoreFactory storeCreator;

    public DataWindowUpdater(IServiceProvider serviceProvider) : base(serviceProvider)
    {
        this.storeCreator = this.serviceProvider.GetRequiredService<IDataStoreFactory>();
    }

    /// <summary>
    /// Both paths replace Result, so the status reported afterwards always reflects the path just
    /// run.
    /// </summary>
    protected override async Task ExecuteQueryInternal(HandlerContext<WindowUpdateRequest, DataFormatResponse> json, CancellationToken cancellationToken = default)
    {
        if (json.GetTarget().IsScriptExecution)
            await ExecuteOrImportAsync(json, cancellationToken);
        else
            await UpdateDataWindowAsync(json, cancellationToken);

        json.ReportStatus(json.Result.AffectedRowCount);
    }

    private async Task UpdateDataWindowAsync(HandlerContext<WindowUpdateRequest, DataFormatResponse> json, CancellationToken cancellationToken = default)
    {
        // A fresh response is built here, so counts or errors from an earlier run never leak into
        // this one.
        json.Result = new DataFormatResponse();
        IDataStoreBase store = storeCreator.Create((SqlCommandBase)json.GetTarget(), json.GetDataContext());
        json.Result.SqlText = store.GetSqlSelect();
        json.ExecuteNamedStatement(json.Result.SqlText, new object[0]);

        // The saved state is loaded first, then the delete, primary and filter buffers, then
        // computed rows, so each buffer lands on a store that already has its layout.
        DataStoreHelpers.Load(store, json.GetTarget().DataWindowState);
        DataStoreHelpers.Load(store, json.GetTarget().UpdateData.DeleteRows, DwBuffer.Delete);
        DataStoreHelpers.Load(store, json.GetTarget().UpdateData.PrimaryRows, DwBuffer.Primary);
        DataStoreHelpers.Load(store, json.GetTarget().UpdateData.FilterRows, DwBuffer.Filter);
        DataStoreHelpers.Load(store, json.GetTarget().UpdateData.ComputeRows);

        // The handler is kept in a local so the same delegate can be detached in finally, even
        // when the update throws.
        DwEventHandler<object, DwUpdateEventArgs> updateEnd = (sender, args) => Store_UpdateEnd(json, sender, args);
        store.UpdateEnd += updateEnd;
        try
        {
            json.Result.AffectedRowCount = await store.UpdateAsync(cancellationToken);
        }
        catch (ModelUpdateException err)
        {
            json.Result.FailedException = err;

            // Buffer and row are reported only when the failing model is known; otherwise just the
            // exception is kept.
            if (err.UpdateFailedModels != null && err.UpdateFailedModels.Count > 0)
            {
                var row = ((DataStoreBase)store).DataSource.GetDwRow(err.UpdateFailedModels.FirstOrDefault(), out DwBuffer buffer);
                // Maps the buffer to 1 for primary, 2 for filter and 3 for anything else,
                // including delete.
                json.Result.UpdateFailModelBuffer = buffer switch
                {
                    DwBuffer.Primary => 1,
                    DwBuffer.Filter => 2,
                    _ => 3
                };
                // A row that cannot be resolved reports -1 rather than an id.
                json.Result.UpdateFailModelRowId = row?.Id == null ? -1 : row.Id;

                json.Result.IsSuccess = false;
                // -1 marks the failure, so the export below never runs on this path.
                json.Result.AffectedRowCount = -1;
                if (err.InnerException is DbExecuteException sqlErr)
                {
                    json.Result.SqlText = sqlErr.SqlText;
                    // The database code is mapped only when a driver exception lies underneath;
                    // SqlText and the message are still copied either way.
                    if (sqlErr.InnerException != null)
                        json.Result.SqlDbCode = SqlErrorMapper.ToDbCode(sqlErr);
                    json.Result.SqlErrText = sqlErr.Message;
                }
            }
            // Returns before the export, so a failed update carries no exported buffers and
            // IsSuccess stays false.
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
        if (json.Result.AffectedRowCount > -1 && hasKeyColumn)
        {
            var rowHandler = new DwStandardRowExporter(store);
            string primaryRows = rowHandler.Export(DwBuffer.Primary);
            string deletedRows = rowHandler.Export(DwBuffer.Delete);
            string filterRows = rowHandler.Export(DwBuffer.Filter);

            repResult.DeleteRows = deletedRows;
            repResult.FilterRows = filterRows;
            repResult.PrimaryRows = primaryRows;
        }
        json.Result.ExecutedCommands.Add(repResult);
        json.Result.ExecutedCommands.AddRange(GetDataWindowResults(store));

        json.Result.IsSuccess = true;
    }

    private async Task ExecuteOrImportAsync(HandlerContext<WindowUpdateRequest, DataFormatResponse> json, CancellationToken cancellationToken = default)
    {
        // Success is set up front; a throw below propagates instead of being recorded in the
        // result.
        json.Result = new DataFormatResponse() { IsSuccess = true };

        if (json.GetTarget().UsingSqlInString)
        {
            // In-string SQL goes straight to the executor with the request's parameters, and its
            // return value becomes the affected count.
            string sql = ResolveProcedureName(json.GetTarget().SyntaxOrTable, string.Empty, json.GetTarget().ParameterText, json.GetDataContext());
            json.ExecuteNamedStatement(sql, json.GetTarget().DbParameters);
            json.Result.AffectedRowCount = await json.GetDataContext().SqlExecutor.PbExecuteAsync(sql, json.GetTarget().DbParameters, cancellationToken);
        }
        else
        {
            // The import path builds a store from SyntaxOrTable, fills it from Syntax in the given
            // orientation, then updates it.
            json.ExecuteStatement(new string[] { json.GetTarget().Syntax });
            IDataStoreBase store = storeCreator.Create(json.GetTarget().SyntaxOrTable, json.GetTarget().Options);
            store.DataContext = json.GetDataContext();
            store.GetDataImporter(json.GetTarget().TableOrientation).Import(json.GetTarget().Syntax);
            json.Result.AffectedRowCount = await store.UpdateAsync(cancellationToken);
        }
    }
}
