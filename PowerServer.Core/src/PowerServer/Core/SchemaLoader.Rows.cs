using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace PowerServer.Core;

internal sealed partial class SchemaLoader
{
    /// <summary>
    /// One row per catalog record, holding the record's values in column order.
    /// </summary>
    private static IList<IList<object>> ToRows(IList<DynamicModel> models)
        => models.Select(m => (IList<object>)Enumerable.Range(0, m.PropertyCount).Select(i => m.GetValue(i)).ToList()).ToList();

    /// <summary>
    /// The table's attributes are the first catalog record's KeyColumn and UpdateWhereClause.
    /// </summary>
    private static void ApplyCatalogAttributes(TableDefinition table, IList<DynamicModel> models)
        => table.Attributes = ToRows(models)[0];

    /// <summary>
    /// True when a catalog record names the column as its key column, compared without case.
    /// </summary>
    private static bool IsCatalogKeyColumn(string columnName, IList<DynamicModel> models)
        => models.Any(m => string.Equals(Convert.ToString(m.GetValue(0)), columnName, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// One input parameter per request value: named values keep their name, the others are named
    /// by their 1-based position in the provider's parameter form.
    /// </summary>
    private static IEnumerable<IAdoDbParameter> CreateSchemaParameters(HandlerContext<SchemaRequest, ContextTextFields> request)
    {
        var helper = request.GetDataContext().AdoDbSqlProvider.SqlGenerationHelper;
        return (request.GetTarget().GetParameters() ?? Array.Empty<object>()).Select((value, i) => value is ParamValue named
            ? new AdoDbParameter(named)
            : new AdoDbParameter(helper.GenerateParameterName((i + 1).ToString()), value, value?.GetType() ?? typeof(object)));
    }
}
