/*
 * Converts the byte array held in a PbBlob into scalar values. Every method returns null when the
 * blob or its Value is null. Most conversions first decode the bytes as UTF-16 text through String
 * and then reuse the string parsers from StringExtensions. Byte, Len and Long read the raw bytes
 * directly, and Char and CharA decode with an encoding that defaults to UTF-16.
 */
using System;
using System.Text;

namespace PowerScript.Bridge;

public static class PbBlobExtensions
{
    public static byte? Byte(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        // A non-null but empty array yields 0 rather than null.
        if (pbBlob.Length > 0)
        {
            return pbBlob.Value[0];
        }

        return 0;
    }

    public static DateTime? DateTime(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return String(pbBlob).DateTime();
    }

    public static decimal? Dec(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return String(pbBlob).Dec();
    }

    public static double? Double(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return String(pbBlob).Double();
    }

    public static short? Integer(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return String(pbBlob).Integer();
    }

    public static int? Len(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return pbBlob.Value.Length;
    }

    /// <summary>
    /// Reports the same byte count as Len; characters are not counted separately.
    /// </summary>
    public static int? LenA(this PbBlob pbBlob) => pbBlob.Len();

    public static int? Long(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        // Reads the first four bytes as a 32-bit integer in the machine's byte order and ignores
        // any later bytes; the array needs at least four bytes, otherwise BitConverter throws.
        return BitConverter.ToInt32(pbBlob.Value, 0);
    }

    public static string String(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        // Encoding.Unicode is UTF-16 little-endian, two bytes per character; e.g. bytes 41 00 42
        // 00 decode to "AB".
        return Encoding.Unicode.GetString(pbBlob.Value);
    }

    public static string String(this PbBlob pbBlob, Encoding encoding)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return encoding.GetString(pbBlob.Value);
    }

    public static TimeSpan? Time(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return String(pbBlob).Time();
    }

    /// <summary>
    /// Defaults to UTF-16 so that the result matches what String decodes.
    /// </summary>
    public static char? Char(this PbBlob pbBlob) => pbBlob.Char(Encoding.Unicode);

    public static char? Char(this PbBlob pbBlob, Encoding encoding)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        // Decodes with the supplied encoding and then takes the first character through the string
        // Char extension.
        return String(pbBlob, encoding).Char();
    }

    public static char? CharA(this PbBlob pbBlob) => pbBlob.CharA(Encoding.Unicode);

    public static char? CharA(this PbBlob pbBlob, Encoding encoding)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        // Decodes with the supplied encoding, then the string CharA extension reduces the text to
        // ASCII before taking the first character.
        return String(pbBlob, encoding).CharA();
    }

    public static DateTime? Date(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return String(pbBlob).Date();
    }

    public static long? LongLong(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return String(pbBlob).LongLong();
    }

    public static float? Real(this PbBlob pbBlob)
    {
        if (pbBlob == null || pbBlob.Value == null)
        {
            return null;
        }

        return String(pbBlob).Real();
    }
}
