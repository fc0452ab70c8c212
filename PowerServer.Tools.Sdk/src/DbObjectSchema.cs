namespace PowerServer.Tools.Sdk;

/// <summary>
/// A table, view, procedure, function or trigger as a schema provider reads it: its catalog, schema and
/// name, with its columns (tables, views) or parameters (procedures, functions).
/// </summary>
public class DbObjectSchema : ITableSchema, IViewSchema, IProcedureSchema, IFunctionSchema, ITriggerSchema
{
    public DbObjectSchema(string catalog, string schema, string name)
    {
        Catalog = catalog;
        Schema = schema;
        Name = name;
    }

    public string Catalog { get; }

    public string Schema { get; }

    public string Name { get; }

    public IReadOnlyList<IColumnSchema> Columns { get; set; } = new List<IColumnSchema>();

    public IReadOnlyList<IParameterSchema> Parameters { get; set; } = new List<IParameterSchema>();
}
