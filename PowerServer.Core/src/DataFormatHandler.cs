using System.Collections.Generic;
using RalmeLia.Data;

/// <summary>
/// Writes models, columns and schemas in one data format.
/// </summary>
internal abstract class DataFormatHandler
{
    public abstract DataFormat Format { get; }

    public abstract string Serialize(object value);

    /// <summary>
    /// Rows go out as one array of values each, in the order of the row's properties.
    /// </summary>
    public string GetRows(IEnumerable<DynamicModel> models)
    {
        var rows = new List<object[]>();
        foreach (var model in models ?? new List<DynamicModel>())
        {
            var values = new object[model.PropertyCount];
            for (var i = 0; i < values.Length; i++)
            {
                values[i] = model.GetValue(i);
            }
            rows.Add(values);
        }
        return Serialize(rows);
    }

    public string GetColumns(IEnumerable<IPropertyMeta> properties)
    {
        var columns = new List<ColumnDescriptor>();
        foreach (var property in properties ?? new List<IPropertyMeta>())
        {
            columns.Add(new ColumnDescriptor(property.Index, property.Name, property.DataType));
        }
        return FormatColumns(columns);
    }

    public string FormatColumns(IEnumerable<ColumnDescriptor> columns) => Serialize(columns);

    public string CreateSchema(IEnumerable<IPropertyInfo> columns) => Serialize(columns);

    /// <summary>
    /// The code of this handler's data format, which tells the client how to read the payload.
    /// </summary>
    public int GetFormatCode(IEnumerable<IPropertyMeta> properties) => (int)Format;
}
