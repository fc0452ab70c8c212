/*
 * Dynamic SQL response that holds result columns as descriptors, a key column, update columns, and
 * output parameters as JSON text, which starts empty rather than null.
 */
using System.Collections.Generic;

internal sealed class DataSetMetadata : DynamicSqlResponse
{
    private IList<ColumnDescriptor> columns;
    private ColumnDescriptor keyColumn;
    private IList<ColumnDescriptor> updateColumns;
    private string outputParameterJson = string.Empty;

    public DataSetMetadata()
    {
    }

    public void SetResultSchemaJson(IList<ColumnDescriptor> schema) => columns = schema;

    /// <summary>
    /// The parameters of a described procedure, as JSON.
    /// </summary>
    public void SetOutputParameterJson(string json) => outputParameterJson = json;
}
