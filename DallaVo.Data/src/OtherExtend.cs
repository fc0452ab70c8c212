/*
 * Produces random integers in 1..n, packs red, green and blue components into one integer, and
 * turns nullable numbers, dates, times and strings into text, either plainly or through a display
 * format. The decimal and double overloads narrow their input and hand it to the int overloads, so
 * fractional parts are truncated before any range check. The public String overloads return null
 * for null input and otherwise pass the value to one of the two private GetString methods.
 */
using System;
using System.Text;

namespace DallaVo.Data;

internal class OtherExtend
{
    public static int? Rand(int? n)
    {
        // Random.Next excludes its upper bound, so n + 1 is passed and the result lies in 1..n; n = 1
        // gives 1, and n below 0 makes Next throw.
        return n == null ? null : new Random().Next(1, (int)n + 1);
    }

    public static decimal? Rand(decimal? n)
    {
        // The decimal goes through double and then the double overload, so 3.7m yields a value in
        // 1..3.
        var d = Rand(n == null ? null : (double?)n);
        return (decimal?)d;
    }

    public static double? Rand(double? n)
    {
        // The cast truncates toward zero, so 5.9 becomes 5 and the result lies in 1..5.
        var i = Rand(n == null ? null : (int?)n);
        return i == null ? null : i;
    }

    public static int? Rgb(int? red, int? green, int? blue)
    {
        if (red == null || green == null || blue == null) return null;
        // Each component must lie in 0..255, with red in the low byte, green in the next and blue
        // in the third; red 255, green 0, blue 1 gives 255 + 65536 = 65791. Any component outside
        // the range yields -1, not null, so callers must handle both results.
        return red >= 0 && red < 256 && green >= 0 && green < 256 && blue >= 0 && blue < 256
            ? red + 256 * green + 65536 * blue
            : -1;
    }

    public static int? Rgb(decimal? red, decimal? green, decimal? blue)
    {
        // Decimals are routed through double to the double overload, which truncates each
        // component.
        return Rgb(red == null ? null : (double?)red, green == null ? null : (double?)green,
            blue == null ? null : (double?)blue);
    }

    public static int? Rgb(double? red, double? green, double? blue)
    {
        if (red == null || green == null || blue == null) return null;
        // Casting to int truncates toward zero, so 255.9 becomes 255 and is accepted, while -0.5
        // becomes 0; the range test happens only in the int overload.
        return Rgb(red == null ? null : (int?)red, green == null ? null : (int?)green, blue == null ? null : (int?)blue);
    }

    public static string String(int? data)
    {
        if (data == null)
            return null;
        // The nullable value reaches GetString boxed as its underlying type.
        return GetString(data);
    }

    public static string String(decimal? data)
    {
        if (data == null)
            return null;
        return GetString(data);
    }

    public static string String(float? data)
    {
        if (data == null)
            return null;
        return GetString(data);
    }

    public static string String(double? data)
    {
        if (data == null)
            return null;
        return GetString(data);
    }

    public static string String(DateTime? data)
    {
        if (data == null)
            return null;
        return GetString(data);
    }

    public static string String(TimeSpan? data)
    {
        if (data == null)
            return null;
        return GetString(data);
    }

    public static string String(string data)
    {
        if (data == null)
            return null;
        return data;
    }

    public static string String(int? data, string format)
    {
        // A null format also gives null rather than falling back to unformatted text.
        if (data == null || format == null)
            return null;
        return GetString(data, format);
    }

    public static string String(decimal? data, string format)
    {
        if (data == null || format == null)
            return null;
        return GetString(data, format);
    }

    public static string String(float? data, string format)
    {
        if (data == null || format == null)
            return null;
        return GetString(data, format);
    }

    public static string String(double? data, string format)
    {
        if (data == null || format == null)
            return null;
        return GetString(data, format);
    }

    public static string String(DateTime? data, string format)
    {
        if (data == null || format == null)
            return null;
        return GetString(data, format);
    }

    public static string String(TimeSpan? data, string format)
    {
        if (data == null || format == null)
            return null;
        return GetString(data, format);
    }

    public static string String(string data, string format)
    {
        if (format == null)
            return null;
        // Unlike the other overloads, a null string with a non-null format is passed on and comes
        // back as an empty string, not null.
        return GetString(data, format);
    }

    public static short ProfileInt(string filename, string section, string key, short defaultVal)
    {
        return -1;
    }

    public static string ProfileString(string filename, string section, string key, string defaultVal)
    {
        return string.Empty;
    }

    private static string GetString(object data)
    {
        if (data == null)
            return string.Empty;
        // A byte array is decoded as UTF-16 little-endian text.
        if (data is byte[] b) return Encoding.Unicode.GetString(b);
        var value = data.ToString();
        // When the ToString result contains the type's full name, as object.ToString gives for
        // types that don't override it, that text is dropped and an empty string is returned.
        return value.IndexOf(data.GetType().FullName!) > -1 ? string.Empty : value;
    }

    private static string GetString(object data, string format)
    {
        if (data == null || format == null)
            return string.Empty;
        // The boxed value and the format string are handed to DwDisplayFormater.Format, whose
        // result is returned as is.
        return DwDisplayFormater.Format(data, format);
    }
}
