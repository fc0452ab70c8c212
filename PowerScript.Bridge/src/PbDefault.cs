/*
 * Produces the default value used to fill arrays. Nullable types resolve to their underlying type,
 * DateTime gets the fixed date below and string gets empty. Other types use the DefaultValue
 * extension; when that yields null, a new instance is made through a parameterless constructor, or
 * null is returned if construction fails.
 */
using RalmeLia.Commons;
using System;

namespace PowerScript.Bridge
{
    internal static class PbDefault
    {
        public static T DefaultValue<T>()
        {
            return (T)DefaultValue(typeof(T));
        }

        public static object DefaultValue(Type type)
        {
            Type uType = Nullable.GetUnderlyingType(type);
            // Because of this unwrapping, a nullable type gets its underlying type's default
            // rather than null.
            if (uType != null)
                type = uType;

            var tCode = Type.GetTypeCode(type);

            //Special defaults handling
            if (tCode == TypeCode.DateTime)
                return new DateTime(1900, 1, 1);
            if (tCode == TypeCode.String)
                return string.Empty;

            var defValue = type.DefaultValue();
            if (defValue == null)
            {
                try
                {
                    defValue = Activator.CreateInstance(type);
                }
                catch (Exception)
                {
                    defValue = null;
                }
            }

            return defValue;
        }
    }
}
