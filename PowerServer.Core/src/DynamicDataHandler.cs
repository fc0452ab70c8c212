/*
 * Base for handlers that return dynamic data. It turns paging arguments into the serialized
 * content that a data source later hands out, in JSON or XML. It also records each result set of a
 * procedure call as a reader, paired with its matching schema. Construction is passed on to
 * ProcedureHandler with the service provider.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

internal abstract class DynamicDataHandler<TDynamicRequest, TDbRequestResult> : ProcedureHandler<TDynamicRequest, TDbRequestResult>
      where TDynamicRequest : DynamicRequestBase
      where TDbRequestResult : ResultBase, new()
{
    protected DynamicDataHandler(IServiceProvider provider) : base(provider)
    {
    }

    /// <summary>
    /// Gives the executor either the column metadata or one page of rows as serialized content. A
    /// page number and size of zero ask for the metadata. Both positive ask for a page, and the
    /// 1-based page number becomes 0-based: page 3 of size 50 calls GetModels(2, 50). Any other
    /// mix, such as one zero and one positive value, throws.
    /// </summary>
    protected void AttachPageState(DynamicRequestBase request, IDynamicDataSource executor, IEnumerable<DynamicModel> metaData, int pageNumber, int pageSize)
    {
        bool isFirstPage = false;
        bool isLastPage = false;
        if(pageNumber == 0 & pageSize == 0)
        {
            isFirstPage = true;
        }
        else if(pageNumber > 0 && pageSize > 0)
        {
            pageNumber--;
            isLastPage = true;
        }
        else
        {
            throw new ArgumentException(Messages.InvalidPagingArguments());
        }

        string content = string.Empty;
        // JSON goes through the registered format handler and XML through ToXmlString. Any other
        // format throws before SetFetchingContent is reached, so the executor's content is not
        // set.
        if (request.GetDataFormat() == DataFormat.Json)
        {
            var jsonSerializer = DataFormatHandlers.Get(request.GetDataFormat());
            if (isFirstPage)
            {
                content = jsonSerializer.Serialize(metaData);
            }

            if(isLastPage)
            {
                var list = executor.GetModels(pageNumber, pageSize);
                content = jsonSerializer.Serialize(list);
            }
        }
        else if (request.GetDataFormat() == DataFormat.Xml)
        {
            if (isFirstPage)
            {
                content = metaData.ToXmlString();
            }

            if (isLastPage) 
            {
                var list = executor.GetModels(pageNumber, pageSize);
                content = list.ToXmlString();
            }

        }
        else
        {
            throw new InvalidOperationException(string.Format(Messages.UnsupportedDataFormat(), request.GetDataFormat()));
        }

        executor.SetFetchingContent(content);
    }

    /// <summary>
    /// A remote procedure call runs under its function name with its arguments as given; the
    /// procedure runner builds its call from them.
    /// </summary>
    protected (string, object[]) GetProcedureNameAndParameters(string functionName, string modelName, object[] arguments, DataContext context, string nullKeyword, bool isRpc)
    {
        return (functionName, arguments ?? new object[0]);
    }

    /// <summary>
    /// Keeps one result set of a remote procedure call, with its columns and output parameters.
    /// </summary>
    protected static void SetSignal(DynamicRequestBase request, IList<DynamicModel> rows, IList<IReadOnlyList<IPropertyMeta>> properties, ParamValue[] outputParameters, IList<ResultBase> messages, DatabaseType databaseType)
    {
        // The number of results already kept is this result set's index, so its schema is the
        // matching entry in properties. With two messages kept, properties[2] is used, and the
        // schema is null when properties has fewer entries than that.
        var schema = properties.Count > messages.Count ? properties[messages.Count] : null;
        messages.Add(new DynamicModelReader(rows.ToList(), outputParameters, schema is null ? null : new List<IReadOnlyList<IPropertyMeta>> { schema }, 0, request.GetDataFormat()) { IsSuccess = true });
    }
}
