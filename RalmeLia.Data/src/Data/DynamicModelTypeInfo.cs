namespace RalmeLia.Data
{
    /// <summary>
    /// Positions of the per-type flags that DynamicModelBase keeps in its type table.
    /// </summary>
    internal enum TypeInfo
    {
        CanConvert,
        IsUnsignedType
    }
}
