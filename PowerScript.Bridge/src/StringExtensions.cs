/*
 * Adds string extension methods for conversions, substring searches and script checks, mostly by
 * forwarding to StringExtend and DateTimeExtend. Byte, Char, CharA, LongLong, Reverse and the
 * Arabic and Hebrew tests are implemented here, and each of these returns null for null input.
 * Byte and LongLong work together: Byte falls back to the low byte of LongLong's lenient parse.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using DallaVo.Data;

namespace PowerScript.Bridge;

public static class StringExtensions
{
    public static byte? Byte(this string str)
    {
        if (str == null)
        {
            return null;
        }

        // Text that is already a valid byte value, such as "200", parses directly.
        if (byte.TryParse(str, out var b))
        {
            return b;
        }

        // Otherwise the text goes through LongLong, which never returns null for non-null input,
        // and the lowest byte is taken (index 0 on little-endian machines); e.g. "300" gives 44
        // and "-1" gives 255.
        return BitConverter.GetBytes(str.LongLong().Value)[0];
    }

    public static DateTime? DateTime(this string str) => DateTimeExtend.DateTime(str);

    public static decimal? Dec(this string str) => StringExtend.Dec(str);

    /// <summary>
    /// Double relies on Number rather than a separate parser.
    /// </summary>
    public static double? Double(this string str) => str.Number();

    public static short? Integer(this string str) => StringExtend.Integer(str);

    public static int? LenA(this string str) => StringExtend.LenA(str);

    public static int? Long(this string str) => StringExtend.Long(str);

    public static TimeSpan? Time(this string str) => DateTimeExtend.Time(str);

    public static char? Char(this string str)
    {
        if (str == null)
        {
            return null;
        }

        // Takes the first character; an empty string has none, so indexing 0 throws.
        return str.ToCharArray()[0];
    }

    public static char? CharA(this string str)
    {
        if (str == null)
        {
            return null;
        }

        // Encoding.ASCII replaces each non-ASCII character with '?', so the length is kept and
        // e.g. "é" yields '?'.
        var bytes = Encoding.ASCII.GetBytes(str);
        return Encoding.ASCII.GetString(bytes)[0];
    }

    public static DateTime? Date(this string str) => DateTimeExtend.Date(str);

    public static bool? IsDate(this string str) => DateTimeExtend.IsDate(str);

    public static long? LongLong(this string str)
    {
        if (str == null)
        {
            return null;
        }

        // Well-formed integers take this fast path; the remaining code salvages a leading number
        // from looser text.
        if (long.TryParse(str, out var number))
        {
            return number;
        }

        // Thousands separators are stripped, e.g. "1,234x" becomes "1234x"; a string made only of
        // commas yields 0.
        var val = str.Replace(",", "");
        if (val.Length == 0)
        {
            return 0;
        }

        var sign = string.Empty;
        // A single leading sign is set aside so that the digit scan starts after it, and it is put
        // back for the recursive parse.
        if (val.StartsWith("+") || val.StartsWith("-"))
        {
            sign = val.Substring(0, 1);
            val = val.Substring(1);
        }

        // FirstOrDefault finds the first non-number character and IndexOf locates it. If every
        // character passes char.IsNumber, the result is '\0', which is absent, so pos is -1 and
        // the method falls through to 0.
        var pos = val.IndexOf(val.FirstOrDefault(e => !char.IsNumber(e)));
        // The recursive parse runs only when at least one digit precedes a non-digit; e.g. "-12ab"
        // gives sign "-", val "12ab" and pos 2, and the recursion on "-12" returns -12. "abc"
        // gives pos 0 and returns 0.
        if (pos > 0)
        {
            val = val.Substring(0, pos);
            return (sign + val).LongLong();
        }

        return 0;
    }

    public static float? Real(this string str) => StringExtend.Real(str);

    public static ushort? Asc(this string str) => StringExtend.Asc(str);

    public static short? AscA(this string str) => StringExtend.AscA(str);

    public static bool IsNumber(this string str) => StringExtend.IsNumber(str);

    public static double? Number(this string str) => StringExtend.Number(str);

    public static string WordCap(this string str) => StringExtend.WordCap(str);

    public static string Reverse(this string str)
    {
        if (str == null)
        {
            return null;
        }

        // Reverses UTF-16 code units one by one; e.g. "abc" becomes "cba".
        var charArray = str.ToCharArray();
        Array.Reverse(charArray);
        return new string(charArray);
    }

    public static bool? IsAllArabic(this string value)
    {
        if (value == null)
        {
            return null;
        }

        // The * quantifier lets an empty string match, so "" counts as all Arabic.
        return Regex.IsMatch(value, @"^[\p{IsArabic}]*$", RegexOptions.IgnorePatternWhitespace);
    }

    public static bool? IsAllHebrew(this string value)
    {
        if (value == null)
        {
            return null;
        }

        // Follows the same rule as IsAllArabic but uses the Hebrew block, so "" also returns true.
        return Regex.IsMatch(value, @"^[\p{IsHebrew}]*$", RegexOptions.IgnorePatternWhitespace);
    }

    public static bool? IsAnyArabic(this string value)
    {
        if (value == null)
        {
            return null;
        }

        // True if any single character falls in the Arabic block; an empty string gives false.
        return Regex.IsMatch(value.ToString(), @"[\p{IsArabic}]+", RegexOptions.IgnorePatternWhitespace);
    }

    public static bool? IsAnyHebrew(this string value)
    {
        if (value == null)
        {
            return null;
        }

        // True if any single character falls in the Hebrew block; an empty string gives false.
        return Regex.IsMatch(value, @"[\p{IsHebrew}]+", RegexOptions.IgnorePatternWhitespace);
    }

    public static bool? IsArabic(this string value)
    {
        if (value == null)
        {
            return null;
        }

        // Unlike the regex checks, only the first character is tested, through PbGlobal.IsArabic.
        if (value.Length == 0)
        {
            return false;
        }

        return PbGlobal.IsArabic(value[0]);
    }

    public static bool? IsArabicAndNumbers(this string value)
    {
        if (value == null)
        {
            return null;
        }

        // ASCII digits are accepted alongside Arabic-block characters, and an empty string
        // matches.
        return Regex.IsMatch(value.ToString(), @"^[\p{IsArabic}0-9]*$", RegexOptions.IgnorePatternWhitespace);
    }

    public static bool? IsHebrew(this string value)
    {
        if (value == null)
        {
            return null;
        }

        if (value.Length == 0)
        {
            return false;
        }

        // Only the first character is tested, through PbGlobal.IsHebrew.
        return PbGlobal.IsHebrew(value[0]);
    }

    public static bool? IsHebrewAndNumbers(this string value)
    {
        if (value == null)
        {
            return null;
        }

        // ASCII digits are accepted alongside Hebrew-block characters, and an empty string
        // matches.
        return Regex.IsMatch(value, @"^[\p{IsHebrew}0-9]*$", RegexOptions.IgnorePatternWhitespace);
    }

    public static bool? IsTime(this string v) => DateTimeExtend.IsTime(v);

    public static string Fill(this string chars, int? n) => StringExtend.Fill(chars, n);

    public static string FillA(this string chars, int? n) => StringExtend.FillA(chars, n);

    public static int? LastPos(this string strA, string strB) => StringExtend.LastPos(strA, strB);

    public static int? LastPos(this string strA, string strB, int? searchlength) => StringExtend.LastPos(strA, strB, searchlength);

    public static string Left(this string value, int? n) => StringExtend.Left(value, n);

    public static string LeftA(this string value, int? n) => StringExtend.LeftA(value, n);

    public static string Right(this string value, int? length) => StringExtend.Right(value, length);

    public static string RightA(this string value, int? length) => StringExtend.RightA(value, length);

    public static bool? Match(this string input, string pattern) => StringExtend.Match(input, pattern);

    public static string Mid(this string source, int? startIndex) => StringExtend.Mid(source, startIndex);

    public static string Mid(this string source, int? startIndex, int? length) => StringExtend.Mid(source, startIndex, length);

    public static string MidA(this string source, int? startIndex) => StringExtend.MidA(source, startIndex);

    public static string MidA(this string source, int? startIndex, int? length) => StringExtend.MidA(source, startIndex, length);

    /// <summary>
    /// The two-argument forms of Pos and PosA pass 0 as the start index to their three-argument
    /// overloads.
    /// </summary>
    public static int? Pos(this string strA, string strB) => strA.Pos(strB, 0);

    public static int? Pos(this string strA, string strB, int? startIndex) => StringExtend.Pos(strA, strB, startIndex);

    public static int? PosA(this string strA, string strB) => strA.PosA(strB, 0);

    public static int? PosA(this string strA, string strB, int? startIndex) => StringExtend.PosA(strA, strB, startIndex);

    public static string Replace(this string strA, int? startIndex, int? count, string strB) => StringExtend.Replace(strA, startIndex, count, strB);

    public static string ReplaceA(this string strA, int? startIndex, int? count, string strB) => StringExtend.ReplaceA(strA, startIndex, count, strB);
}
