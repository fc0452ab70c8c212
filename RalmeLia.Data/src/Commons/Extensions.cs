using System;

namespace RalmeLia.Commons
{
    /// <summary>
    /// Type tests used by the model metadata and the expression engine.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// True for Nullable&lt;T&gt; only; reference types are not counted.
        /// </summary>
        public static bool IsNullable(this Type type)
        {
            return Nullable.GetUnderlyingType(type) != null;
        }

        /// <summary>
        /// True when null can be stored: reference types and Nullable&lt;T&gt;.
        /// </summary>
        public static bool CanAssignedNull(this Type type)
        {
            return !type.IsValueType || type.IsNullable();
        }

        /// <summary>
        /// default(T) of the type: zero for value types, null otherwise.
        /// </summary>
        public static object DefaultValue(this Type type)
        {
            return type.CanAssignedNull() ? null : Activator.CreateInstance(type);
        }

        /// <summary>
        /// A model is a class other than string and arrays; scalars (numbers, dates, strings,
        /// enums, Guid, byte[]) are values, read from a single column.
        /// </summary>
        public static bool IsModel(this Type type)
        {
            return type.IsClass && type != typeof(string) && !type.IsArray;
        }
    }
}
