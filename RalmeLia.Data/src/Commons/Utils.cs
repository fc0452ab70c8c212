using System;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Commons
{
    /// <summary>
    /// Value helpers shared by the expression engine and the importers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Converts value to type (Nullable targets take the underlying type); null stays null.
        /// A value that cannot be converted throws.
        /// </summary>
        public static object ChangeType(object value, Type type)
        {
            return ValueConvert.Convert(value, type);
        }

        /// <summary>
        /// Whether type is, or implements, a form of the open generic interface, e.g.
        /// IModelStore&lt;&gt; for ModelStore&lt;Order&gt; or for IModelStore&lt;Order&gt; itself.
        /// </summary>
        public static bool IsAssignableFromGenericInterface(Type genericInterface, Type type)
        {
            return type.GetInterfaces().Append(type)
                .Any(m => m.IsGenericType && m.GetGenericTypeDefinition() == genericInterface);
        }

        /// <summary>
        /// Drops the leading punctuation of a parameter reference, e.g. ":name" gives "name".
        /// </summary>
        public static string TrimStartPunctuation(this string value)
        {
            return value == null ? null : new string(value.SkipWhile(char.IsPunctuation).ToArray());
        }
    }
}
