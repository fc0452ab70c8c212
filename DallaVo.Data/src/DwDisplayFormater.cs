/*
 * Turns a value into display text using a bracket-and-section format syntax, and reports any
 * colour named in it. Format picks the section reserved for null values, then dispatches on the
 * value's runtime type to number, date, time or string handling, with booleans lowered to "true"
 * or "false" and handled as strings. ColorManage finally reads and strips colour brackets from the
 * formatted text. The date and time paths rewrite the format into a .NET custom format, including
 * swapping the meaning of m and M around the hour letter. ReplaceFormat then restores the written
 * case of AM/PM markers.
 */
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using DallaVo.Data.Properties;
using RalmeLia.Commons;

namespace DallaVo.Data;

internal static class DwDisplayFormater
{
    public static string Format(object? arg, string format, out Color? color)
    {
        color = null;

        #region Select only the string format required by the number format
        
        int targetLength;
        // A format that starts with 0 or # (after optional bracket groups, '$' or '(') is numeric.
        // Numeric formats have three sections (positive, negative and zero), so a fourth section
        // is the null text; other formats have one section and the second is for null.
        if (Regex.IsMatch(format, @"^(\[[^\]]*\]|[$(])*[0#]"))
        {
            targetLength = 3;
        }
        else
        {
            targetLength = 1;
        }

        var pattern = format.Split(';');
        if (arg == null)
        {
            // For example, "#,##0;(#,##0);0;'none'" applied to null gives "none" once the quotes
            // are trimmed. With no null section, the result is an empty string.
            if (pattern.Length == targetLength + 1)
                return pattern[targetLength].Trim('\'', '"');
            else
                return string.Empty;
        }
        
        if (pattern.Length == targetLength + 1)
        {
            // The null section is dropped so that .NET never sees it as an extra section.
            var p = new List<string>(pattern);
            p.RemoveAt(targetLength);
            format = string.Join(";", p.ToArray());
        }
        #endregion

        var result = string.Empty;
        var argType = arg.GetType();
        var typeCode = Type.GetTypeCode(argType);
        switch (typeCode)
        {
            // Byte, SByte, Char and other type codes not listed fall to the default branch. There
            // only TimeSpan and bool are handled and anything else throws.
            case TypeCode.DateTime: result = DateTimeFormat(arg, format); break;
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal: result = NumberFormat(arg, format); break;
            case TypeCode.String: result = StringFormat(arg, format); break;
            default:
            {
                if (argType == typeof(TimeSpan)) result = TimeFormat(arg, format);
                else if (argType == typeof(bool)) result = StringFormat(arg.ToString()!.ToLower(), format);
                else throw new NotSupportedException("This type of format is not supported:" + argType);
                break;
            }
        }
         
        // Colour is read from the formatted text rather than the format, so for numbers only the
        // section .NET chose contributes a colour.
        result = ColorManage(ref color, result, format);
        
        return result;
    }

    public static string Format(object? arg, string format)
    {
        // The colour found is discarded.
        return Format(arg, format, out var color);
    }

    private static string NumberFormat(object arg, string format)
    {
        // 숫자에서 [General] 포맷은 해당 부분을 잘라서 처리
        format = Regex.Replace(format, @"((?<=[^\\])\[|^\[)GENERAL]", "", RegexOptions.IgnoreCase);
        // 숫자에서 [CURRENCY] 포맷은 '$#,##0.00;($#,##0.00)' 포맷으로 처리
        format = Regex.Replace(format, @"((?<=[^\\])\[|^\[)CURRENCY]", @"$#,##0.00;($#,##0.00)", RegexOptions.IgnoreCase);
        // What remains is a .NET custom numeric format in the current culture, so ';' still splits
        // the positive, negative and zero sections. For example, "#,##0.00" applied to 1234.5
        // gives "1,234.50" under a culture with comma grouping.
        return string.Format("{0:" + format + "}", arg);
    }

    private static string DateTimeFormat(object arg, string format)
    {
        var f = format;
        // f keeps the untouched format so that ReplaceFormat can read the marker case the caller
        // wrote.
        CheckFormat(format);
        
        var d = (DateTime)arg;
        //ToString()에서 지원하는 날짜/시간 포맷스트링으로 변환합니다.
        format = Regex.Replace(format, @"[aA][mM]/[pP][mM]", "tt");
        format = Regex.Replace(format, @"[aA]/[pP]", "t");
        // Both date words contain a 't', so they are removed before the check. Any 't' that
        // remains means a 12-hour clock: HH becomes hh and the first single H becomes h. Otherwise
        // hh becomes HH and the first h becomes H.
        if (Regex.Replace(format, "longdate|shortdate", "", RegexOptions.IgnoreCase).IndexOf('t') > -1)
        {
            format = format.Replace("HH", "hh"); //12시간 - 시간을 나타내는 'h'는 한 번에 두 개씩 사용. 'H' 두 개는 불가.
            var replacer = new Regex("H");
            format = replacer.Replace(format, "h", 1);
        }
        else
        {
            format = format.Replace("hh", "HH"); //24시간 - 시간을 나타내는 'H'는 한 번에 두 개씩 사용. 'h' 두 개는 불가.
            var replacer = new Regex("h");
            format = replacer.Replace(format, "H", 1);
        }
        // Upper-case S, D and Y are accepted and lowered, because .NET reads only the lower-case
        // letters for seconds, days and years.
        format = format.Replace("S", "s"); //초
        format = format.Replace("D", "d");
        format = format.Replace("Y", "y");

        // Powerbuilder에서 MM은 시간의 '분', mm은 '월'을 의미하는데 Net에서는 반대라서 변환이 필요합니다.
        // hh, hh:mm인 종류의 경우에만 특별하게 처리해주도록 하겠습니더.
        var idxTmp = format.IndexOf('h');
        if (idxTmp < 0)
            idxTmp = format.IndexOf('H');
        
        // Up to and including the first hour letter, m becomes M (month). From that letter on, M
        // becomes m (minutes). For example, "mm/dd/yyyy hh:MM" becomes "MM/dd/yyyy hh:mm". With no
        // hour letter at all, every m is a month.
        if (idxTmp >= 0)
        {
            var first = format.Substring(0, idxTmp + 1);
            var tmp = first.Replace("m", "M");
            format = format.Replace(first, tmp);
            if (idxTmp < format.Length - 1)
            {
                var last = format.Substring(idxTmp);
                tmp = last.Replace("M", "m");
                format = format.Replace(last, tmp);
            }
        }
        else
        {
            format = format.Replace("m", "M"); // 월
        }
        
        // The original format is passed to ReplaceFormat so AM/PM text follows the case written
        // there.
        return ReplaceFormat(DateTimeFormat(d, format), f);
    }
    
    private static string DateTimeFormat(DateTime dateTime, string format)
    {
        string result;
        var isLongFormat = true;
        // "longdate" wins when both words appear. The date part then comes from the culture's long
        // or short date pattern.
        var idx = format.IndexOf("longdate", StringComparison.OrdinalIgnoreCase);
        if (idx < 0)
        {
            isLongFormat = false;
            idx = format.IndexOf("shortdate", StringComparison.OrdinalIgnoreCase);
        }

        if (idx >= 0)
        {
            idx = format.IndexOf("]");
            result = isLongFormat ? dateTime.ToLongDateString() : dateTime.ToShortDateString();
            // Only the text after the first ']' is trimmed, formatted as a custom format and
            // appended after a space. For example, "[shortdate] hh:mm" gives the short date, a
            // space, then the time.
            if ((idx + 1) < format.Length)
            {
                var after = format.Substring(idx + 1);
                if (!string.IsNullOrWhiteSpace(after.Trim()))
                {
                    result += " " + dateTime.ToString(after.Trim());
                }
            }
        }
        else
        {
            result = dateTime.ToString(format);
        }
        
        return result;
    }
    
    private static void CheckFormat(string format)
    {
        var unsupportedFormatList = (new List<string>()
        {
            "Am", "aM", "Pm", "pM",
            "A/p", "a/P"
        });
        // The check is case-sensitive, so only mixed-case markers such as "Am" or "a/P" throw,
        // while "AM/PM", "am/pm", "A/P" and "a/p" pass.
        if (unsupportedFormatList.Any(t => format.Contains(t)))
        {
            throw new FormatException(Resource.FORMATEXCEPTION);
        }
    }
    
    private static string ReplaceFormat(string result, string format)
    {
        var timeFormats = (new List<string>()
        {
            "AM/PM", "am/pm",
            "A/P", "a/p"
        });
        // The first marker in list order that appears in the format decides the case. Each half of
        // that marker ("AM" and "PM", or "A" and "P") is rewritten in both cases throughout the
        // result. For example, "hh:mm am/pm" turns .NET's "PM" into "pm".
        var find = timeFormats.FirstOrDefault(t => format.Contains(t));
        if (!string.IsNullOrWhiteSpace(find))
        {
            var finds = find.Split('/');
            foreach (var f in finds)
            {
                result = result.Replace(f.ToLower(), f);
                result = result.Replace(f.ToUpper(), f);
            }
        }
        
        return result;
    }

    // OUTPUT TIME FORMAT
    private static string TimeFormat(object arg, string format)
    {
        var result = format;
        CheckFormat(format);
        var provider = new CultureInfo("en-US", false); // AM, PM 출력 Pattern 확인을 위함
        var t = (TimeSpan)arg;
        // The span is added to today's midnight and only the time of day is formatted. A span of
        // 24 hours or more therefore rolls into the next day and shows just its time.
        var today = DateTime.Today.Add(t);
        
        var timeFormats = (new List<string>()
        {
            "AM/PM", "am/pm",
            "A/P", "a/p"
        });
        if (timeFormats.Any(x => format.Contains(x)))
        {
            // amVal is "AM" or "PM". M is escaped as \M so that, once spliced into the format, it
            // is not read as a month or minute letter. Lowering it later gives "\m", which stays
            // escaped.
            var amVal = today.ToString("tt", provider.DateTimeFormat)
                .Replace("M", "\\M")
                .Trim();
            // The spaces around t stop .NET from treating a lone "t" as the standard short-time
            // format. This yields "A" or "P", and Trim removes the padding.
            var pmVal = today.ToString(" t ", provider.DateTimeFormat)
                .Replace("M", "\\M")
                .Trim();

            if (format.Contains("AM/PM"))
            {
                // For example, 14:30 with "hh:mm AM/PM" becomes the format "hh:mm P\M", which
                // prints "02:30 PM".
                format = format.Replace("AM/PM", amVal.ToUpper());
            }

            if (format.Contains("am/pm"))
            {
                format = format.Replace("am/pm", amVal.ToLower());
            }

            if (format.Contains("A/P"))
            {
                format = format.Replace("A/P", pmVal.ToUpper());
            }

            if (format.Contains("a/p"))
            {
                format = format.Replace("a/p", pmVal.ToLower());
            }

            // Here the 12-hour clock is chosen by the presence of a marker, not by a 't' as in the
            // date path.
            format = format.Replace("HH", "hh"); //12시간 - 시간을 나타내는 'h'는 한 번에 두 개씩 사용. 'H' 두 개는 불가.
            var replacer = new Regex("H");
            format = replacer.Replace(format, "h", 1);
        }
        else
        {
            format = format.Replace("hh", "HH"); //24시간 - 시간을 나타내는 'H'는 한 번에 두 개씩 사용. 'h' 두 개는 불가.
            var replacer = new Regex("h");
            format = replacer.Replace(format, "H", 1);
        }

        // Once the date letters are blanked out, any unescaped M left in the format means minutes.
        format = ReplaceDateFormat(format);
        format = Regex.Replace(format, @"(?<=[^\\])M|^M", "m"); // 분을 나타낼 떈 소문자 'm'
        format = format.Replace("S", "s"); // 초

        string strResult;
        // A lone "h" or "H" is not a valid .NET format on its own, so it is doubled and the
        // leading zero is trimmed. For example, "09" becomes "9".
        if ("h".Equals(format, StringComparison.OrdinalIgnoreCase))
        {
            strResult = today.ToString(format + format);
            strResult = strResult.TrimStart('0');
        }
        else
        {
            strResult = today.ToString(format);
        }
        
        return ReplaceFormat(strResult, result);
    }

    private static string ReplaceDateFormat(string format)
    {
        // PowerBuilder에서 MM은 시간의 '분', mm은 '월'을 의미하는데 Net에서는 반대라서 변환이 필요합니다.
        // hh, hh:mm인 종류의 경우에만 특별하게 처리해주도록 하겠습니더.
        var idxTmp = format.IndexOf('h');
        if (idxTmp < 0)
            idxTmp = format.IndexOf('H');
        
        // Date letters before the hour (or, with no hour letter, from the first 's' on) become
        // literal placeholders: y becomes "0", and m, M and d become "?". For example, "yy/mm
        // hh:MM" in 24-hour form ends as "00/?? HH:mm".
        if (idxTmp >= 0)
        {
            var first = format.Substring(0, idxTmp + 1);
            var tmp = first.Replace("y", "0")
                .Replace("m", "?")
                .Replace("M", "?")
                .Replace("d", "?");
            format = format.Replace(first, tmp);
        }
        else
        {
            var idx = format.IndexOf('s');
            if (idx < 0)
                idx = format.IndexOf('S');
            if (idx >= 0)
            {
                var last = format.Substring(idx);
                var tmp = last.Replace("y", "0")
                    .Replace("m", "?")
                    .Replace("M", "?")
                    .Replace("d", "?");
                format = format.Replace(last, tmp);
            }
        }

        return format;
    }

    private static string StringFormat(object? arg, string format)
    {
        var result = string.Empty;
        var str = arg.ToString();
        
        var indexOfChar = 0;
        var maxDataLength = str!.Length;
        // Each '@' takes the next character of the value and becomes a space once the value runs
        // out. Other characters are copied as they are, and value characters beyond the count of
        // '@' are dropped. For example, "12345" with "@@-@@@@" gives "12-345 ".
        for (var i = 0; i < format.Length; i++)
        {
            if (format[i] == '@')
            {
                if (indexOfChar >= maxDataLength)
                {
                    result += " ";
                }
                else
                {
                    result += str[indexOfChar];
                }
                indexOfChar++;
            }
            else
            {
                result += format[i];
            }
        }

        //PowerBuilder에서 [General] Format은, 일반적인 출력을 하도록 하고, Net에서는 지원하지 않으므로 값으로 바꿉니다.
        result = Regex.Replace(result, @"((?<=[^\\])\[|^\[)GENERAL]", _ => str!, RegexOptions.IgnoreCase);

        return result;
    }
    
    private static string ColorManage(ref Color? color, string result, string format)
    {
        // The color group captures the text inside brackets whose '[' is not escaped by a
        // backslash.
        string colorFormat = @"((?<=[^\\])\[|^\[)(?<color>[^\[]*?[^\\])\]";
       
        var reg = new Regex(colorFormat);
        var matches = reg.Matches(result);
        var colorStr = string.Empty;
        // Only the last bracketed part is kept. For example, -5 with "[red]0;[blue]-0" formats as
        // "[blue]-5", which gives Blue and the text "-5".
        foreach (Match match in matches)
        {
            colorStr = match.Groups["color"].Value;
        }
        if (!string.IsNullOrEmpty(colorStr))
        {
            string[] colors = { "[BLACK]", "[BLUE]", "[CYAN]", "[GREEN]", "[MAGENTA]", "[RED]", "[WHITE]", "[YELLOW]" };
            foreach (string c in colors)
            {
                // The comparison ignores case, so "[Red]" matches. A name outside these eight
                // leaves color null.
                if (c == "[" + colorStr.ToUpper() + "]")
                {
                    switch (c)
                    {
                        case "[BLACK]":
                            color = Color.Black;
                            break;
                        case "[BLUE]":
                            color = Color.Blue;
                            break;
                        case "[CYAN]":
                            color = Color.Cyan;
                            break;
                        case "[GREEN]":
                            color = Color.Green;
                            break;
                        case "[MAGENTA]":
                            color = Color.Magenta;
                            break;
                        case "[RED]":
                            color = Color.Red;
                            break;
                        case "[WHITE]":
                            color = Color.White;
                            break;
                        case "[YELLOW]":
                            color = Color.Yellow;
                            break;
                        default:
                            if (int.TryParse(colorStr, out var colorValue))
                            {
                                color = Color.FromArgb(colorValue);
                            }
                            break;
                    }
                   
                }
            }

            // Every bracketed part that the format holds is removed from the text whenever a colour
            // part was found, even when no colour was set; the value's own brackets stay.
            result = reg.Replace(result, m => format.Contains(m.Value) ? "" : m.Value);
        }
        return result;
    }
}
