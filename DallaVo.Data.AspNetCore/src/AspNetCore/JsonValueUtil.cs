/*
 * Unwraps System.Text.Json elements bound to object-typed properties into plain CLR values.
 * ToValue maps null, numbers, strings and booleans to their CLR counterparts, and maps arrays
 * recursively to List<object>. Objects, and any input that is not a JsonElement, are returned
 * unchanged. ToArray applies ToValue to each element of a JSON array and returns an empty list for
 * anything else. Numbers are tried as long, then decimal, then ulong, then double, and the first
 * type that fits wins.
 */
using System.Text.Json;

namespace DallaVo.Data.AspNetCore
{
    internal static class JsonValueUtil
    {
        public static object ToValue(object jsonValue)
        {
            if (jsonValue is JsonElement jsonElement)
            {
                if (jsonElement.ValueKind == JsonValueKind.Null)
                {
                    return null;
                }
                if (jsonElement.ValueKind == JsonValueKind.Number)
                {
                    // For example, 42 gives long 42, 1.5 gives decimal 1.5, and
                    // 18446744073709551615 exceeds long but fits decimal, so it becomes a decimal.
                    return GetNumberValue(jsonElement);
                }
                if (jsonElement.ValueKind == JsonValueKind.String)
                {
                    // option include  blob (base64)
                    return jsonElement.GetString();
                }
                if (jsonElement.ValueKind == JsonValueKind.False)
                {
                    return false;
                }
                if (jsonElement.ValueKind == JsonValueKind.True)
                {
                    return true;
                }
                // Nested arrays recurse, so [1,[2,"a"]] becomes a List<object> holding 1L and an
                // inner list of 2L and "a".
                if (jsonElement.ValueKind == JsonValueKind.Array)
                {
                    var arrayList = new List<object>();
                    var length = jsonElement.GetArrayLength();
                    for (var i = 0; i < length; i++)
                    {
                        var item = ToValue(jsonElement[i]);
                        arrayList.Add(item);
                    }
                    return arrayList;
                }
                // Objects and undefined values are returned as the original JsonElement.
                return jsonElement;
            }
            return jsonValue;
        }

        /// <summary>
        /// Input that is not a JSON array gives an empty list, never null.
        /// </summary>
        public static IList<object> ToArray(object jsonValue) 
        {
            var arrayList = new List<object>();
            if (jsonValue is JsonElement jsonElement)
            {
                if (jsonElement.ValueKind == JsonValueKind.Array)
                {
                    var length = jsonElement.GetArrayLength();
                    for (var i = 0; i < length; i++)
                    {
                        var item = ToValue(jsonElement[i]);
                        arrayList.Add(item);
                    }
                }
            }
            return arrayList;
        }

        private static object GetNumberValue(JsonElement jsonElement)
        {
            if (jsonElement.TryGetInt64(out var longValue))
            {
                return longValue;
            }
            if (jsonElement.TryGetDecimal(out var decimalValue))
            {
                return decimalValue;
            }
            if (jsonElement.TryGetUInt64(out var uintValue))
            {
                return uintValue;
            }
            // For example, 1e30 fails long and decimal and ends here as a double.
            if (jsonElement.TryGetDouble(out var doubleValue))
            {
                return doubleValue;
            }
            return jsonElement;
        }
    }
}
