using RalmeLia.Data;

/// <summary>
/// Gives the column types a DataWindow's syntax names, by the column schema of its database.
/// </summary>
internal sealed class LegacyPlaceholder
{
    private readonly DataContext _dataContext;

    private LegacyPlaceholder(DataContext dataContext)
    {
        _dataContext = dataContext;
    }

    public static LegacyPlaceholder Create(DataContext dataContext) => new LegacyPlaceholder(dataContext);

    /// <summary>
    /// The column's type name with its size and scale; a type with no size takes its precision.
    /// </summary>
    public (string typeName, int size, int scale) GetColumnType(DbColumnInfo column)
    {
        var size = column.ColumnSize > 0 ? column.ColumnSize : column.NumericPrecision;
        return (column.TypeName ?? EmptyRecord.GetTypeName(column.DataType), size, column.NumericScale);
    }
}
