/*
 * Converts database and user values to requested .NET types. TryConvert accepts only a value whose
 * TypeCode equals the target's or can be widened to it by TypeCode order, and it reports failure
 * instead of throwing. Convert tries type-specific string parsing first and falls back to
 * System.Convert, throwing when conversion fails. Both paths treat a Nullable target as its
 * underlying type, and the fallbacks use the invariant culture.
 */
using System.Globalization;

namespace RalmeLia.Data;

internal static class ValueConvert
{
    public static bool TryConvert<TValue>(object? value, out TValue result)
    {
        // On failure result stays default(TValue), for example 0 for int.
        result = default!;
        var success = TryConvert(value, typeof(TValue), out var convertedValue);
        if (success)
        {
            result = (TValue)convertedValue!;
        }

        return success;
    }

    public static bool TryConvert(object? value, Type type, out object? result)
    {
        result = null;

        // A null value succeeds only for a Nullable<T> target, with result left null; for any
        // other type, reference types included, it fails.
        if (value == null)
        {
            return Nullable.GetUnderlyingType(type) != null;
        }

        var typeCode = Type.GetTypeCode(Nullable.GetUnderlyingType(type) ?? type);

        var valueTypeCode = Type.GetTypeCode(Nullable.GetUnderlyingType(value.GetType()) ?? value.GetType());

        var success = false;

        // Matching TypeCodes return the value unchanged; a Nullable target is compared by its
        // underlying type, so 5 for int? succeeds here.
        if (typeCode == valueTypeCode)
        {
            result = value;
            success = true;
        }
        else if (typeCode > TypeCode.Char && typeCode != TypeCode.DateTime && valueTypeCode < typeCode &&
                 (valueTypeCode != TypeCode.DBNull || typeCode == TypeCode.String))
        {
            if (typeCode == TypeCode.Decimal)
            {
                // Decimal targets refuse Single and Double sources, leaving success false.
                if (valueTypeCode != TypeCode.Double && valueTypeCode != TypeCode.Single)
                {
                    result = System.Convert.ChangeType(value, typeCode, CultureInfo.InvariantCulture);
                    success = true;
                }
            }
            else if (typeCode == TypeCode.String && valueTypeCode == TypeCode.Object)
            {
                result = ToString(value);
                success = true;
            }
            else if (IsUnsignedType(typeCode) == false || (IsUnsignedType(typeCode) && IsUnsignedType(valueTypeCode)))
            {
                result = System.Convert.ChangeType(value, typeCode, CultureInfo.InvariantCulture);
                success = true;
            }
        }

        return success;
    }

    public static TValue Convert<TValue>(object? value)
    {
        return (TValue)Convert(value, typeof(TValue))!;
    }

    public static object? Convert(object? value, Type type)
    {
        // Null, and values already of the exact target type, are returned as they are.
        if (value == null || value.GetType() == type)
        {
            return value;
        }

        // A Nullable target is converted to its underlying type, so "true" for bool? goes to
        // ToBoolean.
        var convertedType = Nullable.GetUnderlyingType(type) ?? type;

        if (convertedType == typeof(bool))
        {
            return ToBoolean(value);
        }

        if (convertedType == typeof(byte))
        {
            return ToByte(value);
        }

        if (convertedType == typeof(short))
        {
            return ToShort(value);
        }

        if (convertedType == typeof(int))
        {
            return ToInt(value);
        }

        if (convertedType == typeof(long))
        {
            return ToLong(value);
        }

        if (convertedType == typeof(float))
        {
            return ToFloat(value);
        }

        if (convertedType == typeof(double))
        {
            return ToDouble(value);
        }

        if (convertedType == typeof(decimal))
        {
            return ToDecimal(value);
        }

        if (convertedType == typeof(DateTime))
        {
            return ToDateTime(value);
        }

        if (convertedType == typeof(TimeSpan))
        {
            return ToTimeSpan(value);
        }

        if (convertedType == typeof(string))
        {
            return ToString(value);
        }

        if (convertedType.IsEnum)
        {
            return ToEnum(value, convertedType);
        }

        if (convertedType == typeof(DateTimeOffset))
        {
            return ToDateTimeOffset(value);
        }

        if (convertedType == typeof(Guid))
        {
            return ToGuid(value);
        }

        if (convertedType == typeof(byte[]))
        {
            return ToBytes(value);
        }

        // Types without their own branch rely on System.Convert.ChangeType, which throws when the
        // value cannot be converted.
        return System.Convert.ChangeType(value, convertedType, CultureInfo.InvariantCulture);
    }

    public static string? ToString(object? value)
    {
        // Strings are returned unchanged; other values are formatted with the invariant culture,
        // so 1.5 gives "1.5" whatever the current culture.
        return value == null ? null
            : value as string ?? System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private static bool ToBoolean(object value)
    {
        if (value is bool b)
        {
            return b;
        }

        // Strings accept "true" or "false" in any case, or an integer where any nonzero value is
        // true: "2" gives true and "0" gives false.
        if (value is string s)
        {
            if (bool.TrueString.Equals(s, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (bool.FalseString.Equals(s, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (int.TryParse(s, out var iValue))
            {
                return (bool)System.Convert.ChangeType(iValue, typeof(bool));
            }
        }

        return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
    }

    private static byte ToByte(object value)
    {
        if (value is byte b)
        {
            return b;
        }

        // Parsing here uses the current culture; a string that fails to parse falls through to
        // System.Convert, which throws for it.
        if (value is string s && byte.TryParse(s, out var converted))
        {
            return converted;
        }

        return System.Convert.ToByte(value, CultureInfo.InvariantCulture);
    }

    private static short ToShort(object value)
    {
        if (value is short s)
        {
            return s;
        }

        if (value is string str && short.TryParse(str, out var converted))
        {
            return converted;
        }

        return System.Convert.ToInt16(value, CultureInfo.InvariantCulture);
    }

    private static int ToInt(object value)
    {
        if (value is int i)
        {
            return i;
        }

        if (value is string s && int.TryParse(s, out var converted))
        {
            return converted;
        }

        return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    private static long ToLong(object value)
    {
        if (value is long l)
        {
            return l;
        }

        if (value is string s && long.TryParse(s, out var converted))
        {
            return converted;
        }

        return System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
    }

    private static float ToFloat(object value)
    {
        if (value is float f)
        {
            return f;
        }

        // Allows surrounding whitespace, a sign, a decimal point, group separators and an exponent
        // in the invariant culture, so " 1,234.5e2 " parses to 123450.
        var style =
            NumberStyles.AllowLeadingWhite |
            NumberStyles.AllowTrailingWhite |
            NumberStyles.AllowLeadingSign |
            NumberStyles.AllowDecimalPoint |
            NumberStyles.AllowThousands |
            NumberStyles.AllowExponent;

        if (value is string s && float.TryParse(s, style, CultureInfo.InvariantCulture, out var converted))
        {
            return converted;
        }

        return System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    private static double ToDouble(object value)
    {
        if (value is double d)
        {
            return d;
        }

        var style =
            NumberStyles.AllowLeadingWhite |
            NumberStyles.AllowTrailingWhite |
            NumberStyles.AllowLeadingSign |
            NumberStyles.AllowDecimalPoint |
            NumberStyles.AllowThousands |
            NumberStyles.AllowExponent;

        if (value is string s && double.TryParse(s, style, CultureInfo.InvariantCulture, out var converted))
        {
            return converted;
        }

        return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }

    private static decimal ToDecimal(object value)
    {
        if (value is decimal d)
        {
            return d;
        }

        if (value is string s &&
            decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var converted))
        {
            return converted;
        }

        return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
    }

    private static DateTime ToDateTime(object value)
    {
        if (value is DateTime dateTime)
        {
            return dateTime;
        }

        if (value is string s && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None,
                out var converted))
        {
            return converted;
        }

        // A long is read as a tick count.
        if (value is long l)
        {
            return new DateTime(l);
        }

        return System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);
    }

    private static object ToEnum(object value, Type type)
    {
        var str = ToString(value);

        // Parses the value's text case-insensitively as an enum name, or as a number, which
        // Enum.Parse also accepts.
        return Enum.Parse(type, str!, true);
    }

    private static DateTimeOffset ToDateTimeOffset(object value)
    {
        if (value is DateTimeOffset dateTimeOffset)
        {
            return dateTimeOffset;
        }

        // Any value is first tried through its invariant string form before falling back to
        // ChangeType.
        if (DateTimeOffset.TryParse(ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out var converted))
        {
            return converted;
        }

        return (DateTimeOffset)System.Convert.ChangeType(value, typeof(DateTimeOffset), CultureInfo.InvariantCulture);
    }

    private static TimeSpan ToTimeSpan(object value)
    {
        if (value is TimeSpan timeSpan)
        {
            return timeSpan;
        }

        if (TimeSpan.TryParse(ToString(value), CultureInfo.InvariantCulture, out var converted))
        {
            return converted;
        }

        return (TimeSpan)System.Convert.ChangeType(value, typeof(TimeSpan), CultureInfo.InvariantCulture);
    }

    private static Guid ToGuid(object value)
    {
        if (value is Guid guidValue)
        {
            return guidValue;
        }


        if (Guid.TryParse(ToString(value), out var converted))
        {
            return converted;
        }

        return (Guid)System.Convert.ChangeType(value, typeof(Guid), CultureInfo.InvariantCulture);
    }

    private static byte[] ToBytes(object value)
    {
        if (value is string s)
        {
            // Strings are decoded as Base64, and invalid Base64 throws FormatException.
            return System.Convert.FromBase64String(s);
        }

        return (byte[])System.Convert.ChangeType(value, typeof(byte[]), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Covers Byte and the three unsigned integer codes; TryConvert uses it to block widening from
    /// a signed source to an unsigned target.
    /// </summary>
    private static bool IsUnsignedType(TypeCode typeCode)
    {
        switch (typeCode)
        {
            case TypeCode.Byte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
                return true;
            default:
                return false;
        }
    }
}
