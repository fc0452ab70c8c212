namespace RalmeLia.Expressions;

/// <summary>
/// A property of the data source, keyed by its name.
/// </summary>
public class PropertyMetadata<TValue> : Metadata<TValue>
{
    public PropertyMetadata(string name, TValue value) : base(name, value)
    {
    }

    public override MetadataType Type => MetadataType.Property;
}
