/*
 * Static string helpers where most functions return null for a null argument, and clamp counts and
 * positions that are out of range or turn them into an empty string or -1. Most functions have
 * several overloads: the long or int form does the work, the decimal form converts to double, and
 * the double form truncates (Fill and FillA round instead) and forwards. The A-suffixed variants
 * measure in bytes from GetANSIBytes, which encodes with the UTF-8 encoding that GetANSIEncoding
 * returns, and they convert back through GetANSIString. PosA finds matches with the private KMP
 * byte search at the end of the class. No state is shared between calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DallaVo.Data
{
    internal static class StringExtend
    {
        #region Asc

        /// <summary>
        /// Returns the UTF-16 code unit of the first char, so "AB" gives 65; an empty string gives
        /// 0 rather than null.
        /// </summary>
        public static ushort? Asc(string value)
        {
            if (value == null)
            {
                return null;
            }

            if (value.Length == 0)
            {
                return 0;
            }

            return (ushort)value[0];
        }
        #endregion

        #region AscA

        /// <summary>
        /// Convert only single-byte (ASCII) ANSI
        /// </summary>
        public static short? AscA(string value)
        {
            if (value == null)
            {
                return null;
            }

            // Keeps at most the first two chars so that little text is encoded, because only the
            // first encoded byte is returned.
            if (value.Length > 1)
            {
                value = value.Substring(0, 2);
            }
            byte[] bytes = GetANSIBytes(value);
            if (bytes.Length == 0)
            {
                return 0;
            }
            // A char that encodes to several UTF-8 bytes yields only its first byte, e.g. "é"
            // gives 195, so the result is always 0..255.
            return (short)bytes[0];
        }
        #endregion 

        #region Char

        public static string Char(short? v)
        {
            if (v == null)
            {
                return null;
            }
            return ((char)v).ToString();
        }

        public static string Char(int? v)
        {
            if (v == null)
            {
                return null;
            }
            // The unchecked int-to-short cast wraps large values, e.g. 65601 becomes 65 and gives
            // "A".
            return Char((short)v);
        }

        public static string Char(decimal? v)
        {
            return Char((double?)v);
        }

        public static string Char(double? v)
        {
            if (v == null)
            {
                return null;
            }
            // Casting to short truncates toward zero, so 65.9 gives "A".
            return Char((short)v);
        }
        #endregion

        #region CharA

        public static string CharA(short? v)
        {
            // Comparisons with a null short? are false, so the null test can come last; only
            // 0..255 map to a char.
            if (v < 0 || v > 255 || v == null)
            {
                return null;
            }
            byte[] bytes = { (byte)v };
            // Latin-1 maps each byte to the code point of the same value, e.g. 233 gives "é".
            return Encoding.Latin1.GetString(bytes)[0].ToString();
        }

        public static string CharA(int? v)
        {
            if (v == null)
            {
                return null;
            }
            // The short cast wraps before the range check, so 65601 reaches CharA as 65 and gives
            // "A".
            return CharA((short)v);
        }

        public static string CharA(decimal? value)
        {
            return CharA((double?)value);
        }

        public static string CharA(double? v)
        {
            if (v == null)
            {
                return null;
            }
            // Truncates through int, so 65.7 gives "A".
            return CharA((int)v);
        }
        #endregion

        #region Dec

        public static decimal? Dec(string value)
        {
            if (value == null)
            {
                return null;
            }
            // Parses with the current culture; only a FormatException maps to 0, so "abc" gives 0.
            try
            {
                return decimal.Parse(value);
            }
            catch (FormatException)
            {
                return 0;
            }
        }
        #endregion

        #region Fill

        public static string Fill(string chars, long? n)
        {
            if (chars == null || n == null)
            {
                return null;
            }

            // A non-positive count or an empty pattern gives an empty string.
            if (n <= 0 || chars.Length == 0)
            {
                return string.Empty;
            }

            // When the pattern already covers n chars its prefix is enough, e.g. Fill("abc", 2)
            // gives "ab".
            if (chars.Length >= n)
            {
                return chars.Substring(0, (int)n);
            }

            StringBuilder sb = new StringBuilder((int)n);
            // Repeats one time more than the whole repetitions so the text is at least n long:
            // "ab" with n = 5 gives size 3, "ababab", cut to "ababa".
            int size = (((int)n) / chars.Length) + 1;
            return sb.Insert(0, chars, size).ToString().Substring(0, (int)n);
        }

        public static string Fill(string chars, decimal? n)
        {
            return Fill(chars, (double?)n);
        }

        public static string Fill(string chars, double? n)
        {
            if (n == null)
            {
                return null;
            }
            // Rounds half away from zero before forwarding, so 2.5 fills 3 chars and -0.5 becomes
            // -1, which gives an empty string.
            n = Math.Round((double)n, 0, MidpointRounding.AwayFromZero);
            return Fill(chars, (long)n);
        }
        #endregion

        #region FillA

        public static string FillA(string chars, long? n)
        {
            if (chars == null || n == null)
            {
                return null;
            }

            // Counts below 1 give an empty string.
            if (n < 1)
            {
                return string.Empty;
            }

            byte[] bytes = GetANSIBytes(chars);
            // If the encoded pattern already holds n bytes, its first n bytes are decoded.
            if (bytes.Length >= n)
            {
                return GetANSIString(bytes, 0, (int)n);
            }

            // Integer ratio of bytes to chars; it is 1 when every char is single-byte.
            int times = bytes.Length / chars.Length;
            long size = n.Value / chars.Length;

            // With single-byte chars the buffer is n bytes; otherwise it is times * (n /
            // chars.Length) bytes, so "é" (2 bytes) with n = 5 gives 10 bytes, which decode to
            // five "é".
            byte[] newBytes = new byte[times == 1 ? n.Value : (times * size)];
            int newIndex = 0;
            int index = 0;
            // Copies the pattern bytes cyclically, wrapping the read index to 0 at the end of the
            // pattern.
            while (newIndex < newBytes.Length)
            {
                if (index == bytes.Length)
                {
                    index = 0;
                }

                newBytes[newIndex] = bytes[index];

                newIndex++;
                index++;
            }

            return GetANSIString(newBytes, 0, newBytes.Length);
        }

        public static string FillA(string chars, decimal? n)
        {
            return FillA(chars, (double?)n);
        }

        public static string FillA(string chars, double? n)
        {
            if (n == null)
            {
                return null;
            }
            n = Math.Round((double)n, 0, MidpointRounding.AwayFromZero);
            return FillA(chars, (long)n);
        }
        #endregion

        #region Integer

        public static short? Integer(string v)
        {
            // Parses through Long, then the unchecked cast to short wraps, so "40000" gives
            // -25536.
            int? result = StringExtend.Long(v);
            if (result == null)
            {
                return null;
            }
            return (short)result;
        }

        #endregion

        #region IsNumber

        public static bool IsNumber(string v)
        {
            if (v == null)
            {
                return false;
            }
            // Uses double.TryParse with the current culture and discards the parsed value.
            return double.TryParse(v, out var result);
        }

        #endregion IsNumber

        #region LastPos

        [return: DwReturnIndex]
        public static int? LastPos(string string1, string string2)
        {
            if (string1 == null || string2 == null)
            {
                return null;
            }

            // Returns a 0-based index from string.LastIndexOf, which compares culture-sensitively,
            // or -1 when not found.
            return string1.LastIndexOf(string2);
        }

        [return: DwReturnIndex]
        public static int? LastPos(string string1, string string2, int? searchlength)
        {
            if (string1 == null || string2 == null || searchlength == null)
            {
                return null;
            }

            // A non-negative searchlength limits the search to that many leading chars, e.g.
            // ("abcabc", "c", 4) searches "abca" and gives 2; a negative one gives -1.
            if (searchlength >= 0)
            {
                if (searchlength < string1.Length)
                {
                    string1 = string1.Substring(0, (int)searchlength);
                }

                return LastPos(string1, string2);
            }

            return -1;
        }

        [return: DwReturnIndex]
        public static int? LastPos(string string1, string string2, decimal? searchlength)
        {
            return LastPos(string1, string2, (double?)searchlength);
        }

        [return: DwReturnIndex]
        public static int? LastPos(string string1, string string2, double? searchlength)
        {
            if (searchlength == null)
            {
                return null;
            }

            // The double is truncated to int before forwarding.
            return LastPos(string1, string2, (int)searchlength);
        }

        #endregion

        #region Left

        public static string Left(string value, long? n)
        {
            if (value == null || n == null)
            {
                return null;
            }

            // An empty value or a non-positive count gives an empty string.
            if (value == string.Empty || n <= 0)
            {
                return string.Empty;
            }

            // A count at or past the length returns the whole value.
            if (n >= value.Length)
            {
                return value;
            }

            return value.Substring(0, (int)n);
        }

        public static string Left(string value, decimal? n)
        {
            return Left(value, (double?)n);
        }

        public static string Left(string value, double? n)
        {
            if (n == null)
            {
                return null;
            }
            // Truncates toward zero through int, so 2.9 takes 2 chars.
            return Left(value, (long)(int)n);
        }
        #endregion

        #region LeftA

        public static string LeftA(string value, long? n)
        {
            if (value == null || n == null)
            {
                return null;
            }

            // An empty value or a non-positive count gives an empty string.
            if (value == string.Empty || n <= 0)
            {
                return string.Empty;
            }

            byte[] bytes = GetANSIBytes(value);
            // Integer ratio of encoded bytes to chars; 1 when all chars are single-byte.
            var times = bytes.Length / value.Length;
            // Byte count to decode: the whole string if n exceeds it, n for single-byte text,
            // otherwise n / 2 * times; "中文" (6 bytes, times 3) with n = 3 gives 3 bytes, "中", and
            // n = 4 gives 6 bytes, "中文".
            var newN = n > bytes.Length ? bytes.Length : times == 1 ? n.Value : (n.Value / 2 * times);

            return GetANSIString(bytes, 0, (int)newN);
        }

        public static string LeftA(string value, decimal? n)
        {
            return LeftA(value, (double?)n);
        }

        public static string LeftA(string value, double? n)
        {
            if (n == null)
            {
                return null;
            }
            return LeftA(value, (long)(int)n);
        }
        #endregion

        #region LeftTrim

        public static string LeftTrim(string source)
        {
            // Null, empty and whitespace-only input all give null rather than an empty string.
            if (string.IsNullOrWhiteSpace(source))
            {
                return null;
            }

            // Strips only the space char ' ', not tabs or line breaks.
            return source.TrimStart(GetSpaceChar());
        }
        #endregion

        #region Len

        public static int? Len(string source)
        {
            if (source == null)
            {
                return null;
            }

            return source.Length;
        }
        #endregion

        #region LenA

        public static int? LenA(string source)
        {
            if (source == null)
            {
                return null;
            }

            // An empty string gives 0 before the ratio below would divide by zero.
            if (source.Length == 0)
            {
                return 0;
            }

            byte[] bytes = GetANSIBytes(source);

            // If the integer byte-to-char ratio is 1 the byte count is returned, otherwise twice
            // the char count: "ab" gives 2, "中文" (6 bytes) gives 4, and "aé" (3 bytes, ratio 1)
            // gives 3.
            return bytes.Length / source.Length == 1 ? bytes.Length : source.Length * 2;
        }

        #endregion

        #region Long

        public static int? Long(string v)
        {
            if (v == null)
            {
                return null;
            }

            // Plain integers parse directly; other text is tried as a double next.
            if (int.TryParse(v, out var value))
            {
                return value;
            }

            // A double is truncated toward zero, so "3.9" gives 3 and "-3.9" gives -3;
            // Convert.ToInt32 throws OverflowException for a value outside the int range.
            if (double.TryParse(v, out var vDb))
            {
                vDb = Math.Truncate(vDb);
                return Convert.ToInt32(vDb);
            }

            // Text that parses as neither an int nor a double gives 0.
            return 0;
        }
        #endregion

        #region Lower

        public static string Lower(string source)
        {
            if (source == null)
            {
                return null;
            }
            // Lowercases with the current culture.
            return source.ToLower();
        }

        #endregion

        #region Match

        /// <summary>
        /// 正则表达式匹配判断
        /// </summary>
        /// <param name="input">需要匹配的字符</param>
        /// <param name="pattern">规则表达式,来处理的附加信息</param>
        /// <returns>
        /// false 匹配失败
        /// true 匹配成功
        /// </returns>
        public static bool? Match(string input, string pattern)
        {
            // Null input or a null pattern gives false, not null.
            if (input == null || pattern == null)
            {
                return false;
            }

            // Builds a new Regex on each call; an invalid pattern throws ArgumentException.
            Regex reg = new Regex(pattern);
            return reg.IsMatch(input);
        }
        #endregion

        #region Mid

        public static string Mid(string source, [DwIndex] long? start)
        {
            if (source == null || start == null)
            {
                return null;
            }

            // start is used directly as a 0-based offset; a start equal to the length gives an
            // empty Substring, and a larger one returns empty here.
            if (start > source.Length)
            {
                return string.Empty;
            }

            // A negative start is clamped to 0, so the whole string is returned.
            if (start < 0)
            {
                start = 0;
            }
            return source.Substring((int)start);
        }

        public static string Mid(string source, [DwIndex] decimal? start)
        {
            return Mid(source, (double?)start);
        }

        public static string Mid(string source, [DwIndex] double? start)
        {
            if (start == null)
            {
                return null;
            }

            return Mid(source, (long)(int)start);
        }

        public static string Mid(string source, [DwIndex] long? start, long? length)
        {
            if (source == null || start == null || length == null)
            {
                return null;
            }

            // A start at or past the end, or a non-positive length, gives an empty string.
            if (start + 1 > source.Length || length <= 0)
            {
                return string.Empty;
            }

            if (start < 0)
            {
                start = 0;
            }

            // Clamps the length to the end, e.g. Mid("abcdef", 4, 5) takes 2 chars and gives "ef".
            if (start + length > source.Length)
            {
                length = source.Length - start;
            }

            return source.Substring((int)start, (int)length);
        }

        public static string Mid(string source, [DwIndex] decimal? start, decimal? length)
        {
            return Mid(source, (double?)start, (double?)length);
        }

        public static string Mid(string source, [DwIndex] double? start, double? length)
        {
            if (start == null || length == null)
            {
                return null;
            }

            // Both values are truncated toward zero through int.
            return Mid(source, (long)(int)start, (long)(int)length);
        }
        #endregion

        #region MidA

        public static string MidA(string source, [DwIndex] long? start)
        {
            if (source == null || start == null)
            {
                return null;
            }

            // A null length tells InternalMidA to take everything from start to the end.
            return InternalMidA(source, start, null);
        }

        public static string MidA(string source, [DwIndex] decimal? start)
        {
            return MidA(source, (double?)start);
        }

        public static string MidA(string source, [DwIndex] double? start)
        {
            if (start == null)
            {
                return null;
            }

            // Truncates toward zero through int before forwarding.
            return MidA(source, (long)(int)start);
        }

        public static string MidA(string source, [DwIndex] long? start, long? length)
        {
            if (source == null || start == null || length == null)
            {
                return null;
            }

            // Both overloads share InternalMidA, which maps width positions to byte offsets.
            return InternalMidA(source, start, length);
        }

        public static string MidA(string source, [DwIndex] decimal? start, decimal? length)
        {
            return MidA(source, (double?)start, (double?)length);
        }

        public static string MidA(string source, [DwIndex] double? start, double? length)
        {
            if (start == null || length == null)
            {
                return null;
            }

            // Both values are truncated toward zero through int.
            return MidA(source, (long)(int)start, (long)(int)length);
        }

        private static string InternalMidA(string source, [DwIndex] long? start, long? length)
        {
            if (source == null || start == null)
            {
                return null;
            }

            // A negative start is treated as 0.
            if (start < 0)
            {
                start = 0;
            }

            // A length below 1 gives an empty string; null means to the end.
            if (length != null && length < 1)
            {
                return string.Empty;
            }

            byte[] bytes = GetANSIBytes(source);

            // 起始IL下标到起始B下标
            int bytesLength = -1;

            // 起始B下标
            int startBytesIndex = 0;
            // isEnd records whether the end position was resolved, and originalStart keeps the
            // requested width position because start is overwritten with a byte offset.
            bool isEnd = false;
            long? originalStart = start;
            // Walks the chars, counting single-byte chars as width 1 and multi-byte chars as width
            // 2 whatever their UTF-8 length, while startBytesIndex tracks the real byte offset of
            // each char's end.
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                byte[] cBytes = GetANSIBytes(c.ToString());
                startBytesIndex += cBytes.Length;
                if (cBytes.Length == 1)
                {
                    // 1个字节对应1个长度
                    bytesLength += 1;

                    // When the requested position is this char's width position, start becomes the
                    // byte offset where the char begins.
                    if (originalStart == bytesLength)
                    {
                        start = startBytesIndex - cBytes.Length;
                    }

                    if (!isEnd)
                    {
                        // With a null length the sum is null and the comparison is false, so isEnd
                        // stays false; otherwise the char at position start + length ends the
                        // slice just before its first byte.
                        if (originalStart + length == bytesLength)
                        {
                            isEnd = true;
                            length = ((startBytesIndex - start) - cBytes.Length);
                        }
                    }
                }
                else
                {
                    // 1个字节对应2个长度
                    bytesLength += 2;

                    // A double-width char is matched at its first width position, bytesLength - 1.
                    if (originalStart == bytesLength - 1)
                    {
                        start = startBytesIndex - cBytes.Length;
                    }

                    if (!isEnd)
                    {
                        // Example: "a中b" (bytes 1+3+1) with start 1 and length 2 sets start to
                        // byte 1 at '中', ends at 'b' with length (5 - 1) - 1 = 3, and gives "中".
                        if (originalStart + length == bytesLength - 1)
                        {
                            isEnd = true;
                            length = ((startBytesIndex - start) - cBytes.Length);
                        }
                    }
                }
            }

            // 判断截取位置
            if (start >= startBytesIndex)
            {
                // A start at or past the total byte count gives an empty string.
                return string.Empty;
            }
            // If no char closed the slice, the length runs to the end of the bytes, both for a
            // null length and for one that passes the end.
            if (!isEnd)
            {
                if (length != null)
                {
                    if (start + length >= bytes.Length)
                    {
                        length = startBytesIndex - start;
                    }
                }
                else
                {
                    length = startBytesIndex - start;
                }
            }

            // Decodes the selected byte range back into a string.
            return GetANSIString(bytes, (int)start, (int)length);
        }

        public static string MidACs(string source, int? csStartIndex)
        {
            if (source == null || csStartIndex == null)
            {
                return null;
            }

            // Converts the index with ToPbIndex before delegating to MidA.
            return MidA(source, csStartIndex.Value.ToPbIndex());
        }

        public static string MidACs(string source, decimal? csStartIndex)
        {
            return MidACs(source, (double?)csStartIndex);
        }

        public static string MidACs(string source, double? csStartIndex)
        {
            if (csStartIndex == null)
            {
                return null;
            }

            // The cast to int? truncates toward zero.
            return MidACs(source, (int?)csStartIndex);
        }

        public static string MidACs(string source, int? csStartIndex, int? length)
        {
            if (source == null || csStartIndex == null || length == null)
            {
                return null;
            }

            // Only the start index is converted; the length passes through unchanged.
            return MidA(source, csStartIndex.Value.ToPbIndex(), length);
        }

        public static string MidACs(string source, decimal? csStartIndex, decimal? length)
        {
            return MidACs(source, (double?)csStartIndex, (double?)length);
        }

        public static string MidACs(string source, double? csStartIndex, double? length)
        {
            if (csStartIndex == null || length == null)
            {
                return null;
            }

            // Both values are truncated toward zero by the int? casts.
            return MidACs(source, (int?)csStartIndex, (int?)length);
        }
        #endregion

        #region Number

        public static double? Number(string v)
        {
            if (v == null)
            {
                return null;
            }

            // Text that parses as a double with the current culture is returned directly.
            if (double.TryParse(v, out var result))
            {
                return result;
            }

            // Retries after removing commas; a string of only commas gives 0.
            string tempV = v.Replace(",", "");
            if (tempV.Length == 0)
            {
                return 0;
            }

            // 正负号 + -
            string unary = string.Empty;
            // Strips a leading sign so it is kept out of the scan below, since '+' is not
            // punctuation and would stop at index 0, then adds it back for the retry.
            if (tempV.StartsWith("+") || tempV.StartsWith("-"))
            {
                unary = tempV.Substring(0, 1);
                tempV = tempV.Substring(1);
            }

            // Finds the first char that is neither a digit nor punctuation; if there is none,
            // FirstOrDefault gives '\0' and IndexOf gives -1.
            int firstIndex = tempV.IndexOf(tempV.FirstOrDefault(e => !char.IsNumber(e) && !char.IsPunctuation(e)));
            // Parses the prefix before that char recursively, so "12abc" gives 12 and "1,234x"
            // gives 1234; a leading letter or an unparsable prefix such as "1.2.3" ends at 0.
            if (firstIndex > 0)
            {
                tempV = tempV.Substring(0, firstIndex);
                return Number(unary + tempV);
            }

            return 0;
        }
        #endregion

        #region Pos

        [return: DwReturnIndex]
        public static int? Pos(string source, string findstring, [DwIndex] long? start = 0)
        {
            if (source == null || findstring == null || start == null)
            {
                return null;
            }
            // A start past the length, a negative start or an empty search string gives -1.
            if (start > source.Length || start < 0 || "".Equals(findstring))
            {
                return -1;
            }

            // Returns a 0-based index from IndexOf, which compares culture-sensitively, or -1.
            return source.IndexOf(findstring, (int)start);
        }

        [return: DwReturnIndex]
        public static int? Pos(string source, string findstring, [DwIndex] decimal? start = 0)
        {
            return Pos(source, findstring, (double?)start);
        }

        [return: DwReturnIndex]
        public static int? Pos(string source, string findstring, [DwIndex] double? start = 0)
        {
            if (start == null)
            {
                return null;
            }
            // Truncates toward zero through int before forwarding.
            return Pos(source, findstring, (long)(int)start);
        }
        #endregion

        #region PosA

        [return: DwReturnIndex]
        public static int? PosA(string source, string findstring, [DwIndex] long? start = 0)
        {
            if (source == null || findstring == null || start == null)
            {
                return null;
            }

            // A negative start gives -1 before any encoding is done.
            if (start < 0)
            {
                return -1;
            }

            byte[] sourceBytes = GetANSIBytes(source);
            byte[] findBytes = GetANSIBytes(findstring);
            // start is checked against the byte count, because the search below runs over encoded
            // bytes.
            if (start > sourceBytes.Length || sourceBytes.Length == 0 || findBytes.Length == 0 || findBytes.Length > sourceBytes.Length)
            {
                return -1;
            }

            // Byte offset of the first match at or after byte start, or -1.
            int index = ArrayKmpSearch(sourceBytes, findBytes, (int)start);
            if (index < 0)
            {
                return -1;
            }
            // The char position of the match found, from 0, sets how many multi-byte chars lie
            // before the match.
            int bIndex = GetANSIEncoding().GetCharCount(sourceBytes, 0, index);
            // Counts the multi-byte chars before the match and subtracts one for each, so in "中b"
            // the 'b' found at byte 3 gives 3 - 1 = 2.
            int dirIndex = 0;
            if (bIndex > 0)
            {
                for (int i = 0; i < bIndex; i++)
                {
                    if (GetANSIBytes(source[i].ToString()).Length > 1)
                    {
                        dirIndex += 1;
                    }
                }
            }
            return index - dirIndex;
        }

        [return: DwReturnIndex]
        public static int? PosA(string source, string findstring, [DwIndex] decimal? start = 0)
        {
            return PosA(source, findstring, (double?)start);
        }

        [return: DwReturnIndex]
        public static int? PosA(string source, string findstring, [DwIndex] double? start = 0)
        {
            if (start == null)
            {
                return null;
            }
            // Truncates toward zero through int before forwarding.
            return PosA(source, findstring, (long)(int)start);
        }
        #endregion

        #region Real

        public static float? Real(string v)
        {
            if (v == null)
            {
                return null;
            }

            // Parses as a float with the current culture; a failure gives 0.
            if (float.TryParse(v, out var value))
            {
                return value;
            }
            return 0;
        }
        #endregion

        #region Replace

        public static string Replace(string string1, [DwIndex] int? start, int? n, string string2)
        {
            if (string1 == null || start == null || n == null || string2 == null)
            {
                return null;
            }

            // A negative start or count is clamped to 0.
            if (start < 0)
            {
                start = 0;
            }

            if (n < 0)
            {
                n = 0;
            }

            string beforeString = string.Empty;
            // A start past the end keeps the whole string, so Replace("abc", 5, 1, "X") gives
            // "abcX".
            if (start <= string1.Length)
            {
                beforeString = string1.Substring(0, (int)start);
            }
            else
            {
                beforeString = string1;
            }

            string backString = string.Empty;
            // The tail resumes after the n replaced chars, e.g. Replace("abcdef", 2, 3, "X") gives
            // "abXf".
            if (start + n < string1.Length)
            {
                backString = string1.Substring((int)(start + n));
            }

            return beforeString + string2 + backString;
        }

        public static string Replace(string string1, [DwIndex] decimal? start, decimal? n, string string2)
        {
            return Replace(string1, (double?)start, (double?)n, string2);
        }

        public static string Replace(string string1, [DwIndex] double? start, double? n, string string2)
        {
            if (start == null || n == null)
            {
                return null;
            }

            // The int? casts truncate toward zero.
            return Replace(string1, (int?)start, (int?)n, string2);
        }
        #endregion

        #region ReplaceA

        public static string ReplaceA(string string1, [DwIndex] int? start, int? n, string string2)
        {
            if (string1 == null || start == null || n == null || string2 == null)
            {
                return null;
            }

            if (start < 0)
            {
                start = 0;
            }

            if (n < 0)
            {
                n = 0;
            }

            // Positions and counts below are byte offsets into the encoded string.
            byte[] string1Bytes = GetANSIBytes(string1);

            // 替换之前的字符串
            string beforeString = string.Empty;
            // Decodes the first start bytes as the head; a start past the bytes keeps the whole
            // string.
            if (start <= string1Bytes.Length)
            {
                beforeString = GetANSIString(string1Bytes, 0, (int)start);
            }
            else
            {
                beforeString = string1;
            }

            // 替换之后字符串
            string backString = string.Empty;
            // The tail is decoded from byte start + n, so "a中b" with start 1, n 3 and "X" gives
            // "aXb".
            if (start + n < string1Bytes.Length)
            {
                backString = GetANSIString(string1Bytes, (int)(start + n));
            }

            return beforeString + string2 + backString;
        }

        public static string ReplaceA(string string1, [DwIndex] decimal? start, decimal? n, string string2)
        {
            return ReplaceA(string1, (double?)start, (double?)n, string2);
        }

        public static string ReplaceA(string string1, [DwIndex] double? start, double? n, string string2)
        {
            if (start == null || n == null)
            {
                return null;
            }

            // The int? casts truncate toward zero.
            return ReplaceA(string1, (int?)start, (int?)n, string2);
        }
        #endregion

        #region Right

        public static string Right(string v, long? n)
        {
            if (v == null || n == null)
            {
                return null;
            }

            // A negative count or an empty string gives an empty string; a count of 0 also gives
            // one through Substring.
            if (n < 0 || v.Length == 0)
            {
                return string.Empty;
            }

            // A count past the length returns the whole string, e.g. Right("abcdef", 2) gives "ef"
            // and Right("ab", 5) gives "ab".
            if (n > v.Length)
            {
                n = v.Length;
            }

            return v.Substring(v.Length - (int)n);
        }

        public static string Right(string value, decimal? n)
        {
            return Right(value, (double?)n);
        }

        public static string Right(string value, double? n)
        {
            if (n == null)
            {
                return null;
            }

            // Truncates toward zero through int before forwarding.
            return Right(value, (long)(int)n);
        }
        #endregion

        #region RightA

        public static string RightA(string v, long? n)
        {
            if (v == null || n == null)
            {
                return null;
            }

            // A negative count or an empty string gives an empty string.
            if (n < 0 || v.Length == 0)
            {
                return string.Empty;
            }

            byte[] vBytesByANSI = GetANSIBytes(v);
            // A count above the char count is clamped to the char count, not the byte count.
            if (n > v.Length)
            {
                n = v.Length;
            }

            // The offset comes from the char count and is used as a byte index into the encoded
            // bytes; for single-byte text such as "abc" with n = 2, offset 1 gives "bc".
            return GetANSIString(vBytesByANSI, v.Length - (int)n);
        }

        public static string RightA(string value, decimal? n)
        {
            return RightA(value, (double?)n);
        }

        public static string RightA(string value, double? n)
        {
            if (n == null)
            {
                return null;
            }
            // Truncates toward zero through int before forwarding.
            return RightA(value, (long)(int)n);
        }
        #endregion

        #region RightTrim

        public static string RightTrim(string source)
        {
            // Null, empty and whitespace-only input all give null.
            if (string.IsNullOrWhiteSpace(source))
            {
                return null;
            }

            // Strips only trailing ' ' chars.
            return source.TrimEnd(GetSpaceChar());
        }
        #endregion

        #region Space

        public static string Space(long? n)
        {
            if (n == null)
            {
                return null;
            }

            // A non-positive count gives an empty string.
            if (n <= 0)
            {
                return string.Empty;
            }

            return new string(' ', ((int)n));
        }

        public static string Space(decimal? n)
        {
            return Space((double?)n);
        }

        public static string Space(double? n)
        {
            if (n == null)
            {
                return null;
            }

            // Truncates toward zero through int, so 2.7 gives two spaces.
            return Space((long)(int)n);
        }
        #endregion

        #region Trim

        public static string Trim(string source)
        {
            if (source == null)
            {
                return null;
            }

            // Trims only ' ' from both ends; unlike LeftTrim and RightTrim, a whitespace-only
            // string gives an empty string here.
            return source.Trim(GetSpaceChar());
        }
        #endregion

        #region Upper

        public static string Upper(string source)
        {
            // A null input gives an empty string, not null.
            if (source == null)
            {
                return string.Empty;
            }
            return source.ToUpper();
        }

        #endregion

        #region WordCap

        public static string WordCap(string source)
        {
            if (source == null)
            {
                return null;
            }
            // Lowercases first because ToTitleCase leaves all-uppercase words unchanged, so "hELLO
            // wORLD" gives "Hello World".
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(source.ToLower());
        }
        #endregion

        #region Help

        #region GetAnsiBytes

        /// <summary>
        /// 获取编码字节
        /// </summary>
        /// <param name="source">字符串</param>
        private static byte[] GetANSIBytes(string source)
        {
            // With UTF-8, ASCII chars take one byte and other chars take two to four.
            return GetANSIEncoding().GetBytes(source);
        }
        #endregion

        #region GetSpaceChar

        private static char[] GetSpaceChar()
        {
            // Returns a new array on each call, so callers cannot change a shared one.
            return new char[] { ' ' };
        }
        #endregion

        #region GetAnsiString

        private static string GetANSIString(byte[] bytes, int index, int count)
        {
            // Decodes count bytes starting at index with the same encoding used to encode them.
            return GetANSIEncoding().GetString(bytes, index, count);
        }

        private static string GetANSIString(byte[] bytes, int index)
        {
            // Decodes from index to the end of the array.
            return GetANSIString(bytes, index, bytes.Length - index);
        }

        private static Encoding GetANSIEncoding()
        {
            // Every byte count in the A-suffixed functions and in PosA depends on this encoding.
            return Encoding.UTF8;
        }
        #endregion

        #region KMP

        /// <summary>
        /// Builds the KMP fallback table: next[i] is the length of the longest proper prefix of the
        /// first i bytes that is also their suffix, with next[0] = -1; "abab" gives [-1, 0, 0, 1].
        /// </summary>
        private static void ArrayKmpBuildTable(byte[] subString, ref int[] next)
        {
            if (subString.Length == 0)
            {
                return;
            }
            int position = 0;
            int k = -1;
            next[0] = -1;
            while (position < subString.Length - 1)
            {
                // On a match, or when k has fallen back to -1, both cursors advance and the prefix
                // length is recorded.
                if ((-1 == k) || subString[position] == subString[k])
                {
                    position++;
                    k++;
                    next[position] = k;
                }
                else
                {
                    // On a mismatch, k falls back to the next shorter matching prefix.
                    k = next[k];
                }
            }
        }

        /// <summary>
        /// KMP查找
        /// </summary>
        /// <param name="source">原字符</param>
        /// <param name="subString">子字符</param>
        /// <param name="start">起始位置</param>
        private static int ArrayKmpSearch(byte[] source, byte[] subString, int start)
        {
            // An empty source or pattern gives -1 before the table is built.
            if (source.Length == 0 || subString.Length == 0)
            {
                return -1;
            }

            int[] next = new int[subString.Length];
            for (int i = 0; i < next.Length; i++)
            {
                next[i] = -1;
            }

            int index = start;
            int number = 0;
            // sourceLength holds the pattern length and subLength holds the source length.
            int sourceLength = subString.Length;
            int subLength = source.Length;
            ArrayKmpBuildTable(subString, ref next);
            // Scans source bytes from start, so matches before that byte are never reported.
            while (index < subLength)
            {
                // number is the count of pattern bytes matched so far; -1 means restart at the
                // next source byte.
                if (number == -1 || source[index] == subString[number])
                {
                    index++;
                    number++;
                }
                else
                {
                    // On a mismatch the pattern cursor falls back through the table instead of
                    // moving the source back.
                    number = next[number];
                }

                // A full match returns the byte offset where it began.
                if (number == sourceLength)
                {
                    return index - sourceLength;
                }
            }
            return -1;
        }
        #endregion

        #endregion

    }
}
