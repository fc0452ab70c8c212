namespace RalmeLia.Data
{
    /// <summary>
    /// A property of a dynamic model: bindable, updatable and known by index and name.
    /// </summary>
    internal interface IDynamicProperty : IUpdatableProperty
    {
    }
}
