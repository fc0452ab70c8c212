using System;

namespace RalmeLia.Commons
{
    /// <summary>
    /// Reduces a type to the one a type mapping is looked up by: int? gives int, and an enum gives
    /// its underlying integer type.
    /// </summary>
    public static class TypeHelper
    {
        public static Type UnwrapNullableType(this Type type)
            => Nullable.GetUnderlyingType(type) ?? type;

        public static Type UnwrapEnumType(this Type type)
            => type.IsEnum ? Enum.GetUnderlyingType(type) : type;
    }
}
