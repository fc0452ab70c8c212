/*
 * Static conversion helpers that move nullable values between numbers, characters, strings, dates
 * and times, and most of them return null when any argument is null. Numeric conversions usually
 * format the input with ToString and parse it back through extension methods such as Dec, Real and
 * Double, then round half away from zero. Range errors are handled in one of three ways, depending
 * on the method: Time, Date, Round and RGB throw ArgumentException with a resource message, CharA
 * returns null, and Int returns 0. Callers must handle whichever one the chosen method uses.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using DallaVo.Data;

namespace PowerScript.Bridge;

public static class PbGlobal
{
    public static byte? Byte(object? v)
    {
        if (v is null)
            return null;

        // Date and time values have no byte form here, so they give 0 rather than going through
        // the string parse below.
        if (v is DateTime || v is TimeSpan)
            return 0;

        // The float is widened to double first, so the text that gets parsed is the double's
        // formatting of the widened value, not the float's own.
        if (v is float)
        {
            float dv = (float)v;
            double d = dv;
            return d.ToString().Byte();
        }

        if (v is PbBlob)
            return (v as PbBlob)!.Byte();

        return v!.ToString()!.Byte();
    }

    public static char? Char(long? v)
    {
        if (v is null)
            return null;

        // The value goes through Integer, so values outside the short range throw
        // OverflowException from the decimal-to-short cast there.
        return (char)Integer(v)!.Value;
    }

    public static char? Char(double? v)
    {
        if (v is null)
            return null;

        return (char)Integer(v)!.Value;
    }

    public static char? Char(decimal? v)
    {
        if (v is null)
            return null;

        return (char)Integer(v)!.Value;
    }

    public static char? CharA(long? v)
    {
        return CharA((double?)v);
    }

    public static char? CharA(double? v)
    {
        if (v is null)
            return null;

        // Rounding happens before the range check, so 255.4 passes as 255, while 255.5 becomes 256
        // and returns null.
        v = Math.Round(v!.Value, 0, MidpointRounding.AwayFromZero);
        if (v is < 0.0 or > 255.0)
            return null;

        byte[] bytes = new byte[] { (byte)v!.Value };
        // Latin-1 decoding maps each byte from 0 to 255 to the matching character.
        return Encoding.Latin1.GetString(bytes)[0];
    }

    public static char? CharA(decimal? v)
    {
        return CharA((double?)v);
    }

    public static string String(object? data)
    {
        if (data is null)
            return string.Empty;

        var s = data.ToString()!;
        // Booleans become "true" and "false" instead of "True" and "False".
        if (data is bool)
            s = s.ToLower();
        // If a type's ToString still contains the type's full name, as the default object.ToString
        // does, the result is an empty string instead of that name.
        return s.IndexOf(data.GetType().FullName!) > -1 ? string.Empty : s;
    }

    public static string? String(object? data, string format)
    {
        // A null format yields null rather than falling back to the unformatted String overload.
        if (format is null)
            return null;
        return DwDisplayFormater.Format(data, format);
    }

    /// <summary>
    /// Example: Time(10, 5, 3, 250) gives 10:05:03 plus 2,500 ticks, which is 250 microseconds.
    /// </summary>
    public static TimeSpan? Time(int? hour, int? minute, int? second, int? microsecond = 0)
    {
        if (hour is null || minute is null || second is null || microsecond is null)
            return null;

        if (hour is < 0 or > 23)
            throw new ArgumentException(Properties.Resource.HOUR_RANGE);

        if (minute is < 0 or > 59)
            throw new ArgumentException(Properties.Resource.MINUTE_RANGE);

        if (second is < 0 or > 59)
            throw new ArgumentException(Properties.Resource.SECOND_RANGE);

        // Microseconds run from 0 to 999999.
        if (microsecond is < 0 or > 999999)
            throw new ArgumentException(Properties.Resource.MICROSECOND_RANGE);

        // "microsecond" is applied as ticks of 100 nanoseconds, ten per microsecond;
        // Duration makes the result non-negative.
        return new TimeSpan(0, hour!.Value, minute!.Value, second!.Value).Add(TimeSpan.FromTicks(microsecond!.Value * 10L)).Duration();
    }

    public static DateTime? Date(int? year, int? month, int? day)
    {
        if (year is null || month is null || day is null)
            return null;

        if (year is < 1 or > 9999)
            throw new ArgumentException(Properties.Resource.YEAR_RANGE);

        if (month is < 1 or > 12)
            throw new ArgumentException(Properties.Resource.MONTH_RANGE);

        // Only the range 1 to 31 is checked here. A day past the end of its month, such as 30
        // February, passes this check, and the DateTime constructor then throws
        // ArgumentOutOfRangeException.
        if (day is < 1 or > 31)
            throw new ArgumentException(Properties.Resource.DAY_RANGE);

        return new DateTime(year!.Value, month!.Value, day!.Value);
    }

    public static DateTime? DateTime(DateTime? date, TimeSpan? time)
    {
        if (date is null || time is null)
            return null;

        // Only the hours, minutes, seconds and milliseconds of time are used. Its day part and any
        // sub-millisecond ticks, such as microseconds set by Time, are dropped.
        return new DateTime(date!.Value.Year, date.Value.Month, date.Value.Day, time.Value.Hours, time.Value.Minutes,
            time.Value.Seconds, time.Value.Milliseconds);
    }

    public static short? IntHigh(int? v)
    {
        // The arithmetic shift keeps the sign: 0x12345678 gives 0x1234, and any negative input
        // gives a negative high word.
        return (short?)(v >> 16);
    }

    public static short? IntLow(int? v)
    {
        // The masked value is cast unchecked, so a low word of 0xFFFF comes back as -1.
        return (short?)(v & 0xffff);
    }

    public static int? Long(ushort? lowWord, ushort? highWord)
    {
        if (lowWord is null || highWord is null)
            return null;

        int? low = lowWord;
        // The ushort is promoted to int before the shift, so a high word of 0x8000 or more lands
        // in the sign bit and gives a negative result. Example: low 1 and high 2 give 131073.
        int? high = highWord << 16;
        return low + high;
    }

    public static long? LongLong(double? v)
    {
        if (v is null)
            return null;

        var dec = Dec(v);
        // Rounding is half away from zero, so 2.5 gives 3 and -2.5 gives -3. The zero branch casts
        // directly because there is nothing to round.
        return dec!.Value == 0 ? (long)dec!.Value : (long)Math.Round(dec!.Value, 0, MidpointRounding.AwayFromZero);
    }

    public static long? LongLong(decimal? v)
    {
        if (v is null)
            return null;

        var dec = v.ToString().Dec();
        return dec!.Value == 0 ? (long)dec!.Value : (long)Math.Round(dec!.Value, 0, MidpointRounding.AwayFromZero);
    }


    public static long? LongLong(uint? lowWord, uint? highWord)
    {
        if (lowWord is null || highWord is null)
            return null;

        // BitConverter uses the machine's byte order. On little-endian hardware the low word fills
        // the lower 32 bits, so low 1 and high 1 give 4294967297.
        var low = BitConverter.GetBytes(lowWord!.Value);
        var high = BitConverter.GetBytes(highWord!.Value);
        var all = new byte[low.Length + high.Length];

        low.CopyTo(all, 0);
        high.CopyTo(all, low.Length);
        return BitConverter.ToInt64(all, 0);
    }

    public static short? Integer(object? v)
    {
        if (v is null)
            return null;

        if (v is PbBlob)
            return (v as PbBlob)!.Integer();
        else if (v is string str)
            return str.Integer();

        var dec = v.ToString().Dec();
        // The decimal-to-short cast throws OverflowException when the rounded value lies outside
        // -32768 to 32767, for example 40000.
        return dec!.Value == 0 ? (short)dec!.Value : (short)Math.Round(dec!.Value, 0, MidpointRounding.AwayFromZero);
    }

    public static int? Long(object? v)
    {
        if (v is null)
            return null;

        if (v is PbBlob)
            return (v as PbBlob)!.Long();
        else if (v is string str)
            return str.Long();

        var dec = v.ToString().Dec();
        // This works as in Integer, except that values outside the int range throw
        // OverflowException.
        return dec!.Value == 0 ? (int)dec!.Value : (int)Math.Round(dec!.Value, 0, MidpointRounding.AwayFromZero);
    }

    public static float? Real(long? v)
    {
        return v.ToString().Real();
    }

    public static float? Real(double? v)
    {
        return v.ToString().Real();
    }

    public static float? Real(decimal? v)
    {
        return v.ToString().Real();
    }


    public static double? Fact(double? v)
    {
        return MathExtend.Fact(v);
    }

    public static double? Fact(decimal? v)
    {
        return MathExtend.Fact(v);
    }

    public static double? Fact(long? v)
    {
        return MathExtend.Fact(v);
    }

    public static short? Int(long? v)
    {
        return Int((double?)v);
    }

    public static short? Int(decimal? v)
    {
        int min = short.MinValue, max = short.MaxValue;
        if (v is null)
            return null;
        // Out-of-range input returns 0 instead of throwing. Within range, Math.Floor rounds down,
        // so -2.5 gives -3 and 2.9 gives 2.
        if (v < min || v > max)
            return 0;

        return (short)Math.Floor(v!.Value);
    }

    public static short? Int(double? v)
    {
        if (v is null)
            return null;
        if (v is < short.MinValue or > short.MaxValue)
            return 0;

        return (short)Math.Floor(v!.Value);
    }

    public static double? Double(long? v)
    {
        return v.ToString().Double();
    }

    public static double? Double(decimal? v)
    {
        return v.ToString().Double();
    }

    public static decimal? Dec(long? v)
    {
        return v.ToString().Dec();
    }

    public static decimal? Dec(double? v)
    {
        return v.ToString().Dec();
    }

    public static decimal? Round(decimal? x, int? decimals)
    {
        // The decimal is converted to double before rounding, so from here on it carries only
        // double precision.
        return Round((double?)x, decimals);
    }

    public static decimal? Round(double? x, int? decimals)
    {
        if (x is null || decimals is null)
            return null;

        // Precision must lie between 0 and 30 digits, otherwise ArgumentException is thrown.
        if (decimals is < 0 or > 30)
            throw new ArgumentException(Properties.Resource.PRECISION);

        return MathExtend.Round(x, decimals);
    }

    public static decimal? Truncate(decimal? x, int? n)
    {
        return MathExtend.Truncate(x, n);
    }

    public static decimal? Truncate(double? x, int? n)
    {
        return MathExtend.Truncate((decimal?)x, n);
    }

    public static string? Space(int? count)
    {
        return StringExtend.Space(count);
    }

    public static int? RGB(int? red, int? green, int? blue)
    {
        if (red is null || green is null || blue is null)
            return null;

        // Red goes into the low byte, green into the next byte and blue into the third: (255, 0,
        // 0) gives 255 and (0, 0, 255) gives 16711680.
        if (red is >= 0 and < 256 && green is >= 0 and < 256 && blue is >= 0 and < 256)
            return red.Value + 256 * green.Value + 65536 * blue.Value;

        throw new ArgumentException(Properties.Resource.COLOR_RANGE);
    }

    public static bool? IsArabic(char? value)
    {
        if (value is null)
            return null;

        // \p{IsArabic} is the .NET named Unicode block, so only characters inside the Arabic block
        // match.
        return Regex.IsMatch(value.ToString()!, "\\p{IsArabic}", RegexOptions.IgnorePatternWhitespace);
    }

    public static bool? IsHebrew(char? value)
    {
        if (value is null)
            return null;

        return Regex.IsMatch(value.ToString()!, "\\p{IsHebrew}");
    }
}
