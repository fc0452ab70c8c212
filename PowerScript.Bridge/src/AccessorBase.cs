/*
 * Converts a value to a target type for derived accessors: strings go through DwExtensions.Parse,
 * closed over that type by reflection, and other values go through Convert.ChangeType.
 */
using DallaVo.Data;
using System;

namespace PowerScript.Bridge
{
    internal abstract class AccessorBase
    {
        protected object Parse(Type type, object value)
        {
            if (value is string)
            {
                var method = typeof(DwExtensions).GetMethod("Parse", new[] { typeof(string) })
                    .MakeGenericMethod(type);

                return method.Invoke(this, new object[] { value });
            }

            return Convert.ChangeType(value, type);
        }
    }
}
