namespace PowerServer.Tools.Sdk;

/// <summary>
/// One column as a schema provider reads it from the database.
/// </summary>
public class ColumnSchema : IColumnSchema
{
    /// <summary>
    /// Ordinal, name and database type are fixed at construction; the other properties are set
    /// afterwards by object initializers in the schema provider.
    /// </summary>
    public ColumnSchema(int ordinal, string name, string dbType)
    {
        Ordinal = ordinal;
        Name = name;
        DbType = dbType;
    }

    public int Ordinal { get; }

    public string Name { get; }

    public string DbType { get; }

    public bool IsPrimaryKey { get; set; }

    public bool IsIdentity { get; set; }

    public bool IsNullable { get; set; }

    public string TableSchema { get; set; }

    public string TableName { get; set; }

    public Type DataType { get; set; }

    public long Length { get; set; }

    public int NumericPrecision { get; set; }

    public int NumericScale { get; set; }

    public string ColumnDefault { get; set; }

    /// <summary>
    /// This list has no setter and nothing in this class adds to it, so it stays empty here.
    /// </summary>
    public IReadOnlyList<IColumnSchema> ForeignKeyList { get; } = new List<IColumnSchema>();
}
