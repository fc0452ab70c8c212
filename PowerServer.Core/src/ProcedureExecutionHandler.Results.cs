using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

internal sealed partial class ProcedureExecutionHandler
{
    /// <summary>
    /// Keeps one result set of the procedure, with its columns and the output parameters, as one
    /// item of the result.
    /// </summary>
    private static void MapResultSet(TripleStringRequest request, IList<DynamicModel> rows, IList<IReadOnlyList<IPropertyMeta>> properties, ParamValue[] outputParameters, IList<ResultBase> items)
    {
        var schema = properties.Count > items.Count ? properties[items.Count] : null;
        items.Add(new DynamicModelReader(rows.ToList(), outputParameters, schema is null ? null : new List<IReadOnlyList<IPropertyMeta>> { schema }, 0, request.GetDataFormat()) { IsSuccess = true });
    }
}
