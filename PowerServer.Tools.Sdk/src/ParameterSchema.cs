namespace PowerServer.Tools.Sdk;

/// <summary>
/// One parameter of a procedure or function as a schema provider reads it.
/// </summary>
public class ParameterSchema : IParameterSchema
{
    public int Position { get; set; }

    public string Mode { get; set; }

    public string Name { get; set; }

    public Type DataType { get; set; }

    public string TypeName { get; set; }

    public string SpecificCatalog { get; set; }

    public string SpecificSchema { get; set; }

    public string SpecificName { get; set; }
}
