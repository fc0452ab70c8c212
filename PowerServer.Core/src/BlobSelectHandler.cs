/*
 * Runs a single-row SELECT for a SimpleParameterizedCommand and returns one column's blob as a
 * string payload. The SQL is resolved first, logged with its tag and checked by the statement
 * analyzer, and only then executed. A row with at least one property fills the row count and
 * payload. The error report runs at the end of every path that does not throw.
 */
using DallaVo.Data;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

[RegisterFor(typeof(SimpleParameterizedCommand))]
internal sealed partial class BlobSelectHandler : ProcedureHandler<SimpleParameterizedCommand, ResponseMessage>
{
    #region [ Ctors ]

    public BlobSelectHandler(IServiceProvider serviceProvider)
        : base(serviceProvider)
    {
    }

    #endregion

    protected override async Task ExecuteQueryInternal(HandlerContext<SimpleParameterizedCommand, ResponseMessage> request, CancellationToken cancellationToken)
    {
        request.Result = new ResponseMessage { IsSuccess = true };

        var target = request.GetTarget();
        var sql = ResolveProcedureName(target.GetSqlText(), target.GetName(), string.Empty, request.GetDataContext());
        request.ExecuteSqlWithTag(target.GetName(), sql, target.GetParameters());

        // A statement the analyzer rejects stops the request with its error text before anything
        // reaches the database.
        if (!statementAnalyzer.ValidSelectBlobStatement(request.GetDataContext(), sql, out var errorText))
        {
            throw new Exception(errorText);
        }

        var model = await request.GetDataContext().SqlExecutor.PbSelectOneAsync<DynamicModel>(sql, target.GetParameters(), cancellationToken);

        if (model != null && model.PropertyCount > 0)
        {
            request.Result.RowCount(1);

            var handler = DataFormatHandlers.Get(DataFormat.Json);
            var properties = PropertyMetaCache.GetProperties(new List<DynamicModel> { model });

            request.Result.RowCount(handler.GetFormatCode(properties));
            request.Result.Payload(ReadBlob(model).ToString());
        }

        request.ReportDetailedError(request.Result.RowCount(), request.Result.Payload(), request.Result.SqlDbCode);
    }
}
