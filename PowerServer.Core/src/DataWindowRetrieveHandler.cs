using DallaVo.Data;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Retrieves a DataWindow for the request handler's composite retrieve: the model, syntax or SQL
/// the request names is retrieved with its arguments and exported in the requested formats, its
/// columns described beside the rows.
/// </summary>
[RegisterFor(typeof(DataRequest))]
internal sealed class DataWindowRetrieveHandler : ProcedureHandler<DataRequest, DynamicQueryState>
{
    private readonly IDataStoreFactory dataStoreFactory;

    public DataWindowRetrieveHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
        dataStoreFactory = serviceProvider.GetRequiredService<IDataStoreFactory>();
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<DataRequest, DynamicQueryState> context, CancellationToken cancellationToken)
    {
        var target = context.GetTarget();
        context.Result = new DynamicQueryState { IsSuccess = true };
        context.Result.SetName(target.GetRetrieveId());
        context.Result.SetDataFormat(target.GetDataFormat());

        var dataStore = dataStoreFactory.Create(target, context.GetDataContext());
        context.Result.SetDataStore(dataStore);
        context.Result.SetSqlText(dataStore.GetSqlSelect());
        context.ExecuteNamedStatement(context.Result.GetSqlText(), target.GetParameters());

        await dataStore.RetrieveAsync(target.GetParameters(), cancellationToken);
        context.Result.SetRowCount(dataStore.RowCount);
        context.Result.SetData(DataStoreHelpers.Export(dataStore, target.GetDataFormat(), target.GetDwDataFormat()));
        context.Result.SetSchema(DataFormatHandlers.Get(target.GetDataFormat()).CreateSchema(DataStoreHelpers.GetColumns(dataStore)));
        context.ReportStatus(dataStore.RowCount);
    }
}
