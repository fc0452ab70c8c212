namespace PowerServer.Tools.Sdk;

/// <summary>
/// One database as a schema provider reads it; the lists are filled only by the WithAllData calls.
/// </summary>
public class DatabaseSchema : IDatabaseSchema
{
    public DatabaseSchema(int id, string name, DateTime createTime)
    {
        Id = id;
        Name = name;
        CreateTime = createTime;
    }

    public int Id { get; }

    public string Name { get; }

    public DateTime CreateTime { get; }

    public IReadOnlyList<ITableSchema> Tables { get; set; } = new List<ITableSchema>();

    public IReadOnlyList<IViewSchema> Views { get; set; } = new List<IViewSchema>();

    public IReadOnlyList<IProcedureSchema> Procedures { get; set; } = new List<IProcedureSchema>();

    public IReadOnlyList<IFunctionSchema> Functions { get; set; } = new List<IFunctionSchema>();

    public IReadOnlyList<ITriggerSchema> Triggers { get; set; } = new List<ITriggerSchema>();
}
