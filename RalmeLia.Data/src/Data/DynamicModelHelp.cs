namespace RalmeLia.Data
{
    /// <summary>
    /// Type helpers for dynamic model columns.
    /// </summary>
    internal static class DynamicModelHelp
    {
        /// <summary>
        /// The property type of a nullable column: value types become Nullable&lt;T&gt;, reference
        /// types and types already nullable stay as they are.
        /// </summary>
        public static Type GetPropertyType(Type dataType)
        {
            if (dataType.IsValueType && Nullable.GetUnderlyingType(dataType) == null)
            {
                return typeof(Nullable<>).MakeGenericType(dataType);
            }

            return dataType;
        }
    }
}
