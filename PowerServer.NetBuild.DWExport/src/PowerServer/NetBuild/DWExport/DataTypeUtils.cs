/*
 * Converts between type names, raw text values and C# source text for generated code. Short-name
 * mapping and the nullable check work on type names, case-insensitively.
 * ToSpecifiedTypeValueString turns a value's text into a C# expression for its type, sending date
 * and time text through ToSafeDateTimeString first. GetDefaultValue supplies a sample value for a
 * type, MarkIsValueConverter tests for numeric types, and ConverterByTypeValue parses text into a
 * typed object, falling back to the original string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Linq;
using System.Text.Json;
using RalmeLia.Commons;

namespace PowerServer.NetBuild.DWExport
{
    internal static class DataTypeUtils
    {
        /// <summary>
        /// Case-insensitive map from CLR type names without namespace to C# keywords, so "int32"
        /// gives "int" but "System.Int32" has no entry.
        /// </summary>
        static readonly Dictionary<string, string> ShortTypeNameMapper = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "Int16","short"},
            { "Int32","int"},
            { "Int64","long"},
            { "String","string"},
            { "Decimal","decimal"},
            { "Boolean","bool"},
            { "Object","object"},
            { "Single","float"},
            { "Double","double"},
            { "Byte","byte"},
            { "Byte[]","byte[]"}
        };

        /// <summary>
        /// Case-insensitive lookup in nullableList, so "datetime" counts and "string" does not.
        /// </summary>
        public static bool CheckTypeNullable(this string typeName)
        {
            return nullableList.Contains(typeName, StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 将框架类型转换为C#别名
        /// </summary>
        /// <returns></returns>
        public static bool TryConverterShortTypeName(this string typeName, out string shortTypeName)
        {
            // Null or blank input returns false with a null output; "Byte[]" gives "byte[]".
            shortTypeName = null;
            if (!string.IsNullOrWhiteSpace(typeName))
            {
                if (ShortTypeNameMapper.ContainsKey(typeName))
                {
                    shortTypeName = ShortTypeNameMapper[typeName];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null for a null value; typeName must not be null when value is set. Matching is
        /// on the lowercased name, and any type not listed returns the text unchanged, so ("42",
        /// "int") gives "42" while ("12.5", "decimal") gives "12.5m" and ("3", "float") gives "3f".
        /// </summary>
        public static string ToSpecifiedTypeValueString(this string value, string typeName)
        {
            var resultValue = value;
            if (value != null)
            {
                switch (typeName.ToLower())
                {
                    case "datetime":
                    case "datetime?":
                    case "datetimeoffset":
                    case "datetimeoffset?":
                        resultValue = value.ToDateTimeValue();
                        break;
                    case "timespan":
                    case "timespan?":
                        resultValue = value.ToTimeSpanValue();
                        break;
                    case "single":
                    case "single?":
                        // Single produces a runtime Convert.ToSingle call on the text rather than
                        // an f-suffixed literal.
                        resultValue = "Convert.ToSingle(\"" + value + "\")";
                        break;
                    case "float?":
                    case "float":
                        resultValue = value + "f";
                        break;
                    case "string":
                        // Backslashes are doubled before quotes are escaped; in the other order
                        // the backslash added in front of each quote would be doubled again. For
                        // example a"b\c becomes "a\"b\\c".
                        resultValue = "\"" + value.Replace(@"\", @"\\").Replace("\"", "\\\"") + "\"";
                        break;
                    case "boolean?":
                    case "boolean":
                    case "bool?":
                    case "bool":
                        resultValue = value.ToBoolValue();
                        break;
                    case "decimal?":
                    case "decimal":
                        resultValue = value + "m";
                        break;
                    case "byte[]":
                    case "byte[]?":
                        // Builds code that encodes the text with Encoding.Default when the
                        // generated code runs.
                        resultValue = "System.Text.Encoding.Default.GetBytes(\"" + value + "\")";
                        break;
                    case "guid?":
                    case "guid":
                        resultValue = "Guid.Parse(\"" + value + "\")";
                        break;
                    case "bitarray":
                        // Each digit character becomes one bool and other characters are skipped,
                        // for example "1a01" gives new BitArray(new bool[] { true, false, true}).
                        char[] arr = value.ToArray();
                        string str = "";
                        for (int i = 0; i < arr.Length; i++)
                        {
                            int iVal = 0;
                            if (int.TryParse(arr[i].ToString(), out iVal)) str += iVal != 0 ? " true," : " false,";
                        }
                        // Drops the trailing comma; text with no digits gives an empty array
                        // initializer.
                        if (str.Length > 0) str = str.Remove(str.Length - 1);
                        resultValue = "new BitArray(new bool[] {" + str + "})";
                        break;
                    default:
                        break;
                }
            }

            return resultValue;
        }

        private static string ToDateTimeValue(this string value)
        {
            // "today" or "today()", trimmed and in any case, maps to DateTime.Now; any other text
            // is normalized and wrapped in Convert.ToDateTime.
            if (value.Trim().Equals("today", StringComparison.OrdinalIgnoreCase) || value.Trim().Equals("today()", StringComparison.OrdinalIgnoreCase))
            {
                return "DateTime.Now";
            }
            return "Convert.ToDateTime(\"" + value.ToSafeDateTimeString() + "\")";
        }

        private static string ToTimeSpanValue(this string value)
        {
            // A time such as "13:45:10" parses with the current date and yields "new TimeSpan(13,
            // 45, 10)"; fractions of a second are dropped.
            var dateTimeStr = value.ToSafeDateTimeString();
            if (DateTime.TryParse(dateTimeStr, out DateTime dfTime))
            {
                return $"new TimeSpan({dfTime.Hour}, {dfTime.Minute}, {dfTime.Second})";
            }
            else if (dateTimeStr.Equals("today", StringComparison.OrdinalIgnoreCase))
            {
                // Checked after parsing, because DateTime.TryParse does not accept "today".
                return "DateTime.Now.TimeOfDay";
            }
            // Text that is neither parsable nor "today" yields an empty string.
            return "";

        }

        private static string ToBoolValue(this string value)
        {
            // "TRUE" returns "true"; other text such as "1" returns "Convert.ToBoolean(1)", with
            // the text embedded unquoted as an expression.
            value = value.ToLower();
            if (value == "true" || value == "false")
            {
                return value;
            }
            return "Convert.ToBoolean(" + value + ")";
        }

        public static string ToSafeDateTimeString(this string text)
        {
            // A general parse under the current culture comes first, and its result is reformatted
            // with the current culture's default pattern.
            if (DateTime.TryParse(text, out var dt)) return dt.ToString();

            // The third format differs from the second only in the colon before the six fractional
            // digits, a form the general parse rejects.
            string[] formats = {
                //Built in date format.
                "yyyy-MM-dd",
                "yyyy-MM-dd HH:mm:ss.ffffff",
                "yyyy-MM-dd HH:mm:ss:ffffff"
            };

            if (DateTime.TryParseExact(text, formats, null, System.Globalization.DateTimeStyles.None, out dt))
            {
                return dt.ToString();
            }

            // Text matching neither parse comes back unchanged.
            return text;
        }

        /// <summary>
        ///  Get the default value of the specified type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object GetDefaultValue(this Type type, string dwType)
        {
            // Values are samples, not CLR defaults: numbers are 1, strings "0", booleans false and
            // chars '\0'.
            if (type == null) return null;

            // useType is the underlying type of a Nullable<T> when CanAssignedNull holds;
            // otherwise it is the type itself.
            var useType = type.CanAssignedNull() ? Nullable.GetUnderlyingType(type) ?? type : type;
            switch (Type.GetTypeCode(useType))
            {
                case TypeCode.Int32:
                case TypeCode.Int16:
                case TypeCode.Int64:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.UInt16:
                case TypeCode.Byte:
                case TypeCode.SByte:
                    // Every integral type code returns a boxed int 1, so long also gets an int.
                    return 1;
                case TypeCode.Single:
                    return 1f;
                case TypeCode.Decimal:
                    return 1m;
                case TypeCode.Double:
                    return 1d;
                case TypeCode.String:
                    return "0";
                case TypeCode.Boolean:
                    return false;
                case TypeCode.Char:
                    return '\0';
                case TypeCode.DateTime:
                    // dwType "date", in any case, returns a fixed date at midnight; otherwise the
                    // same date with a 01:01:01.001 time.
                    if (!string.IsNullOrWhiteSpace(dwType))
                    {
                        if (dwType.Equals("date", StringComparison.OrdinalIgnoreCase))
                            return new DateTime(1970, 1, 1);
                    }

                    return new DateTime(1970, 1, 1, 1, 1, 1, 1);
                default:
                    // TimeSpan gives zero and DateTimeOffset the current time; other types, such
                    // as Guid or byte[], give null.
                    if (useType == typeof(TimeSpan)) return TimeSpan.Zero;
                    if (useType == typeof(DateTimeOffset)) return DateTimeOffset.Now;

                    return null;
            }
        }

        /// <summary>
        /// Type names accepted by CheckTypeNullable; used case-insensitively, so "single" also
        /// matches "Single".
        /// </summary>
        static readonly List<string> nullableList = new List<string>() { "int", "decimal", "bool", "DateTime", "double", "TimeSpan", "long", "float", "short", "byte", "Single", "DateTimeOffset", "Guid", "char", "InkPicture" };

        public static bool MarkIsValueConverter(this Type type)
        {
            // After unwrapping Nullable<T>, the TypeCode range Int16 to Decimal covers the signed
            // and unsigned 16-, 32- and 64-bit integers, Single, Double and Decimal; Byte, SByte,
            // Char, Boolean, DateTime and String fall outside it.
            type = Nullable.GetUnderlyingType(type) ?? type;
            var typeCode = Type.GetTypeCode(type);
            if (typeCode >= TypeCode.Int16 && typeCode <= TypeCode.Decimal)
            {
                return true;
            }
            return false;
        }

        public static object ConverterByTypeValue(this string value, Type type)
        {
            // Null type or value returns null. Types are compared exactly, so a Nullable<T> such
            // as int? goes to the final general branch. A failed parse in any typed branch returns
            // the original string, so callers can get either a typed value or text.
            if (type == null || value == null) return null;
            try
            {
                if (type == typeof(bool))
                {
                    // "1" becomes true and "0" false; another integer such as "2" fails
                    // bool.TryParse and is returned as a string.
                    if (int.TryParse(value, out int val))
                    {
                        if (val == 1)
                        {
                            value = "true";
                        }
                        else if (val == 0)
                        {
                            value = "false";
                        }
                    }

                    if (bool.TryParse(value, out bool result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(int))
                {
                    if (int.TryParse(value, out int result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(double))
                {
                    if (double.TryParse(value, out double result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(decimal))
                {
                    if (decimal.TryParse(value, out decimal result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(short))
                {
                    if (short.TryParse(value, out short result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(float))
                {
                    if (float.TryParse(value, out float result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(long))
                {
                    if (long.TryParse(value, out long result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(byte))
                {
                    if (byte.TryParse(value, out byte result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(DateTime))
                {
                    if (DateTime.TryParse(value, out DateTime result))
                    {
                        return result;
                    }
                }
                else if (type == typeof(TimeSpan))
                {
                    if (TimeSpan.TryParse(value, out TimeSpan result))
                    {
                        return result;
                    }
                }
                else
                {
                    // For any other type Convert.ChangeType is tried, and a failed conversion is
                    // swallowed so the original text is returned.
                    try
                    {
                        return System.Convert.ChangeType(value, type);
                    }
                    catch (Exception)
                    {
                    }

                    return value;
                }
            }
            catch { return value; }
            // Reached when a typed TryParse fails.
            return value;
        }
    }


}
