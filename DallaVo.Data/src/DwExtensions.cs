/*
 * Helpers for DataWindow-style type names, text values and expressions. Two lookup tables, filled
 * once in the static constructor and only read afterwards, map type names to CLR types and bare
 * graph keywords to gr_ function calls. ParseType splits a length suffix off a type name so
 * GetClrType can look it up. ChangeType and the To* methods turn trimmed text into those types.
 * The TrimPb* methods undo tilde escapes. ToPBPattern and ToPBBoundary turn LIKE patterns into a
 * regex or into range limits. PbGroupBy groups runs of equal keys.
 */
using Antlr4.Runtime;
using RalmeLia.Commons;
using RalmeLia.Data;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;

namespace DallaVo.Data;

internal static class DwExtensions
{
    /// <summary>
    /// Keys are compared case-insensitively, so "Long" and "LONG" both resolve to typeof(int).
    /// </summary>
    private static readonly IDictionary<string, Type> _typeMappers;
    /// <summary>
    /// Case-insensitive table used by ToPbGraphFunc, so "Title", "TITLE" and "title" all become
    /// "gr_Title()".
    /// </summary>
    private static readonly IDictionary<string, string> _graphFunMappers;

    static DwExtensions()
    {
        _typeMappers = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        _graphFunMappers = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // IDictionary.Add throws on a key that is already present, so a duplicate entry here, even
        // one differing only in case, makes the type initializer fail.
        _typeMappers.Add("char", typeof(string));
        _typeMappers.Add("string", typeof(string));
        // The widths here are deliberate: "int" gives short and "long" gives int, so a change here
        // alters every column that uses these names.
        _typeMappers.Add("int", typeof(short));
        _typeMappers.Add("long", typeof(int));
        _typeMappers.Add("longlong", typeof(long));
        _typeMappers.Add("uint", typeof(ushort));
        _typeMappers.Add("ulong", typeof(uint));
        _typeMappers.Add("real", typeof(float));
        _typeMappers.Add("double", typeof(double));
        _typeMappers.Add("sbyte", typeof(sbyte));
        _typeMappers.Add("any", typeof(object));
        _typeMappers.Add("boolean", typeof(bool));
        _typeMappers.Add("number", typeof(double));
        _typeMappers.Add("datetime", typeof(DateTime));
        _typeMappers.Add("decimal", typeof(decimal));
        _typeMappers.Add("date", typeof(DateTime));
        _typeMappers.Add("time", typeof(TimeSpan));
        _typeMappers.Add("datetimelist", typeof(DateTime[]));
        _typeMappers.Add("datelist", typeof(DateTime[]));
        _typeMappers.Add("timelist", typeof(TimeSpan[]));
        _typeMappers.Add("numberlist", typeof(decimal[]));
        _typeMappers.Add("stringlist", typeof(string[]));
        _typeMappers.Add("decimallist", typeof(decimal[]));
        _typeMappers.Add("blob", typeof(byte[]));
        _typeMappers.Add("timestamp", typeof(byte[]));

        _graphFunMappers.Add("title", "gr_Title()");
        _graphFunMappers.Add("seriesaxislabel", "gr_SeriesAxisLabel()");
        _graphFunMappers.Add("categoryaxislabel", "gr_CategoryAxisLabel()");
        _graphFunMappers.Add("valuesaxislabel", "gr_ValuesAxisLabel()");
        _graphFunMappers.Add("percentofcategory", "gr_PercentOfCategory()");
        _graphFunMappers.Add("category", "gr_Category()");
        _graphFunMappers.Add("value", "gr_Value()");
        _graphFunMappers.Add("sumforgraph", "gr_SumForGraph()");
        _graphFunMappers.Add("sumforseries", "gr_SumForSeries()");
        _graphFunMappers.Add("sumforcategory", "gr_SumForCategory()");
        _graphFunMappers.Add("percentofgraph", "gr_PercentOfGraph()");
        _graphFunMappers.Add("percentofseries", "gr_PercentOfSeries()");
        _graphFunMappers.Add("series", "gr_Series()");
        _graphFunMappers.Add("seriespercentofgraph", "gr_SeriesPercentOfGraph()");
        _graphFunMappers.Add("categorypercentofgraph", "gr_CategoryPercentOfGraph()");
        _graphFunMappers.Add("seriescount", "gr_SeriesCount()");
        _graphFunMappers.Add("categorycount", "gr_CategoryCount()");
        _graphFunMappers.Add("graphtype", "gr_GraphType()");
        _graphFunMappers.Add("seriesnumber", "gr_SeriesNumber()");
        _graphFunMappers.Add("categorynumber", "gr_CategoryNumber()");
    }

    /// <summary>
    /// Value types are wrapped only when isNullable is true. For example, "long" gives int?, "date"
    /// gives DateTime?, and "string" or "blob" stay string and byte[]. A name missing from the
    /// table, including one with a length suffix that ParseType has not stripped, throws
    /// NotSupportedException.
    /// </summary>
    public static Type GetClrType(string dbTypeName, bool isNullable = true)
    {
        if (_typeMappers.TryGetValue(dbTypeName, out var type))
        {
            if (isNullable && type.IsValueType)
            {
                type = typeof(Nullable<>).MakeGenericType(type);
            }
            return type;
        }

        throw new NotSupportedException($"'{dbTypeName}' DataWindow data type is not supported.");
    }

    /// <summary>
    /// Splits "name(n)" into a name and a length. "char(10)" returns "string" with length 10,
    /// "char(1)" stays "char", and "decimal(2)" returns "decimal" with 2. A name without
    /// parentheses, such as "number", comes back unchanged with length 0.
    /// </summary>
    public static string ParseType(string dbTypeName, out int length)
    {
        length = 0;
        var type = dbTypeName;
        var regex = new Regex(@"([0-9a-zA-Z_]+)\((-?\d+)\)");
        var match = regex.Match(dbTypeName);
        if (match.Success)
        {
            if (match.Groups.Count > 2)
            {
                type = match.Groups[1].Value;
                length = int.Parse(match.Groups[2].Value);
                // A single char keeps the "char" name, while any longer char column is treated as
                // "string". Both map to typeof(string) in the table.
                if (type == "char" && length > 1)
                {
                    type = "string";
                }
            }
        }
        return type;
    }

    /// <summary>
    /// A blank string gives null only for a nullable target. For a non-nullable one it falls
    /// through to the converters, which throw.
    /// </summary>
    public static object? ChangeType(string value, Type type)
    {
        value = value.Trim();
        if (type.IsNullable() && string.IsNullOrWhiteSpace(value))
        {
            return null;
        }
        // For a nullable target, conversion runs against its first generic argument, for example
        // int for int?. The boxed result is then accepted as the nullable value.
        var methodType = type.IsNullable() ? type.GenericTypeArguments[0] : type;
        if (methodType == typeof(TimeSpan))
        {
            return ToTimeSpan(value);
        }
        else if (methodType == typeof(DateTime))
        {
            return ToDateTime(value);
        }
        else if (methodType == typeof(bool))
        {
            return ToBoolean(value);
        }
        else if (methodType == typeof(decimal))
        {
            return ToDecimal(value);
        }
        else if (methodType == typeof(Guid))
        {
            return ToGuid(value);
        }
        else if (methodType == typeof(DateTimeOffset))
        {
            return ToDateTimeOffset(value);
        }

        // Any type without its own branch goes through Convert.ChangeType, which uses the current
        // culture.
        return Convert.ChangeType(value, methodType);
    }

    public static DateTimeOffset ToDateTimeOffset(string value)
    {
        return DateTimeOffset.Parse(value);
    }

    public static Guid ToGuid(string value)
    {
        return Guid.Parse(value);
    }

    public static DateTime ToDateTime(string value)
    {
        // The culture-aware parse is tried first. The exact ISO-like formats, including one with a
        // colon before the fraction, are only the fallback.
        if (DateTime.TryParse(value, out var result))
        {
            return result;
        }
        else
        {
            return DateTime.ParseExact(value, [@"yyyy-MM-dd", @"yyyy-MM-dd HH:mm:ss.ffffff", @"yyyy-MM-dd HH:mm:ss:ffffff"], null, System.Globalization.DateTimeStyles.None);
        }
    }

    public static TimeSpan ToTimeSpan(string value)
    {
        // The text is parsed as a DateTime, and only its time-of-day parts are kept. For example,
        // "13:05:07:250000" fails the general parse and matches the second exact format, giving
        // 13:05:07.250. The date part and digits below the millisecond are dropped.
        if (!DateTime.TryParse(value, out var result))
        {
            result = DateTime.ParseExact(value, [@"HH:mm:ss.ffffff", @"HH:mm:ss:ffffff"], null, System.Globalization.DateTimeStyles.None);
        }
        return new TimeSpan(0, result.Hour, result.Minute, result.Second, result.Millisecond);
    }

    public static decimal ToDecimal(string value)
    {
        // Spaces and m/M suffix letters are trimmed from both ends, so "12.5M" becomes 12.5. The
        // value passes through double before decimal.
        return (decimal)(double)Convert.ChangeType(value.Trim([' ', 'm', 'M']), typeof(double));
    }

    public static bool ToBoolean(this string value)
    {
        value = value.Trim();
        // Only "0", "false" and "no" (the words case-insensitively) are false. "1", "yes" or "abc"
        // all give true.
        return !value.Equals("0") && !value.Equals("false", StringComparison.OrdinalIgnoreCase) && !value.Equals("no", StringComparison.OrdinalIgnoreCase);
    }

    public static TType Parse<TType>(this string value)
    {
        TType result = default;
        // Boolean text follows the same rule as ToBoolean, and enum names are matched
        // case-insensitively.
        if (typeof(TType) == typeof(bool))
        {
            value = value.Trim();
            result =
                (TType)(object)(!value.Equals("0") && !value.Equals("false", StringComparison.OrdinalIgnoreCase) &&
                                    !value.Equals("no", StringComparison.OrdinalIgnoreCase));
        }
        else if (typeof(TType).IsEnum)
        {
            result = (TType)Enum.Parse(typeof(TType), value, true);
        }
        else
        {
            try
            {
                result = (TType)Convert.ChangeType(value, typeof(TType));
            }
            catch (Exception e)
            {
                // Only an int target gets a second try. The text is read as a decimal and rounded
                // with Math.Round's default to-even rule, so "2.5" gives 2 and "3.5" gives 4.
                // Every other failure is rethrown.
                if (typeof(TType) == typeof(int))
                {
                    return ValueConvert.Convert<TType>(Math.Round((decimal)ValueConvert.Convert(value, typeof(decimal)), 0));
                }
                throw e;
            }
        }
        return result;
    }

    /// <summary>
    /// One leading quote and one trailing quote are removed independently, without checking that
    /// they match. So "'abc\"" becomes "abc", and a lone "'" becomes an empty string.
    /// </summary>
    public static string TrimQuotation(this string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return value;
        }
        if (value[0] == '\'' || value[0] == '"')
        {
            value = value[1..];
        }
        // The length check covers the case where removing the leading quote has already emptied
        // the string.
        if (value.Length > 0 && (value[value.Length - 1] == '\'' || value[value.Length - 1] == '"'))
        {
            value = value[..(value.Length - 1)];
        }
        return value;
    }

    /// <summary>
    /// Upper-cases the first character and every character that follows a non-letter. So
    /// "first_name" becomes "First_Name" and "a1b" becomes "A1B".
    /// </summary>
    public static string ToTitle(this string value)
    {
        if (value.Length > 0)
        {
            char[] array = value.ToCharArray();

            var prevChar = '\0';
            for (var i = 0; i < array.Length; i++)
            {
                if (i == 0)
                {
                    array[i] = char.ToUpper(array[i]);
                }
                else if (!char.IsLetter(prevChar))
                {
                    array[i] = char.ToUpper(array[i]);
                }
                prevChar = array[i];
            }
            value = string.Join("", array);
        }
        return value;
    }

    public static string TrimPbEscapeCharacter(this string sourceText)
    {
        if (!string.IsNullOrWhiteSpace(sourceText))
        {
            // A single tilde is treated as an escape. A doubled tilde is left alone by
            // TrimPbEscape and then collapsed, so "a~tb" becomes "a<tab>b" and "~~n" becomes a
            // literal "~n".
            if (sourceText.IndexOf("~") >= 0)
            {
                sourceText = sourceText.TrimPbEscape(m => m.Length == 1);
                sourceText = sourceText.Replace("~~", "~");
            }
        }
        return sourceText;
    }

    public static string TrimPbExpEscapeCharacter(this string sourceText)
    {
        if (!string.IsNullOrWhiteSpace(sourceText))
        {
            // The two passes collapse up to four tildes into one. For example, "~~~~n" becomes
            // "~~n", then "~n", and TrimPbEscape then turns it into a newline.
            sourceText = sourceText.Replace("~~", "~").Replace("~~", "~");
            sourceText = sourceText.TrimPbEscape(m => m.Length % 2 == 0 || m.Length == 1);
        }
        return sourceText;
    }

    /// <summary>
    /// Collects each run of tildes until the next other character. If func accepts the run, the ~',
    /// ~", ~t, ~r and ~n pairs in it become the literal character. Otherwise the tildes and the
    /// character are copied unchanged.
    /// </summary>
    private static string TrimPbEscape(this string sourceText, Func<string, bool> func)
    {
        var sb = new StringBuilder();
        string tempEsc = string.Empty;
        for (var i = 0; i < sourceText.Length; i++)
        {
            if (sourceText[i] == '~')
            {
                tempEsc += "~";
            }
            else if (tempEsc.Length > 0)
            {
                if (func.Invoke(tempEsc))
                {
                    tempEsc += sourceText[i].ToString();
                    tempEsc = tempEsc.Replace("~'", "'").Replace("~\"", "\"").Replace("~t", "\t").Replace("~r", "\r").Replace("~n", "\n");
                }
                else
                {
                    tempEsc += sourceText[i].ToString();
                }
                sb.Append(tempEsc);
                tempEsc = string.Empty;
            }
            else
            {
                sb.Append(sourceText[i]);
            }
        }
        return sb.ToString();
    }

    public static string TrimPbSelectEscapeCharacter(this string sourceText)
    {
        if (!string.IsNullOrWhiteSpace(sourceText))
        {
            // The order matters. If "~\"" were replaced first, it would consume the tail of
            // "~~~\"" and leave "~~\"" behind instead of the backslash-quote.
            sourceText = sourceText.Replace("~~~\"", "\\\"").Replace("~\"", "\"");
            sourceText = sourceText.Replace("~~", "~");
            // Text starting with PBSELECT gets one more collapse, so "~~~~" ends up as "~" rather
            // than "~~".
            if (sourceText.Trim().StartsWith("PBSELECT", StringComparison.OrdinalIgnoreCase))
            {
                sourceText = sourceText.Replace("~~", "~");
            }
        }
        return sourceText;
    }

    /// <summary>
    /// This and ToPbIndex convert between 1-based and 0-based positions: 1 becomes 0, and 0 becomes
    /// 1.
    /// </summary>
    public static int ToCSharpIndex(this int pbIndex)
    {
        return pbIndex - 1;
    }

    public static int ToPbIndex(this int index)
    {
        return index + 1;
    }

    /// <summary>
    /// Unlike Enumerable.GroupBy, this groups only consecutive items with equal keys. Keys A, A, B,
    /// A give three groups: A(2), B(1), A(1). When valueSelector is null, each item is cast to
    /// TValue.
    /// </summary>
    public static IEnumerable<IGrouping<TKey, TValue>> PbGroupBy<TSource, TKey, TValue>(
        this IEnumerable<TSource> source, 
        Func<TSource, TKey> keySelector, 
        Func<TSource, TValue> valueSelector = null,
        IEqualityComparer<TKey> comparer = null)
    {
        var list = new List<IGrouping<TKey, TValue>>();
        var groupList = new List<TValue>();
        TKey groupKey = default;
        bool isFirstChecked = true;
        foreach (var item in source)
        {
            var key = keySelector.Invoke(item);
            var value = valueSelector != null ? valueSelector.Invoke(item) : (TValue)(object)item;
            if (isFirstChecked)
            {
                groupKey = key;
                isFirstChecked = false;
            }
            // A null key is handled before Equals is called, because calling Equals on null would
            // throw. Consecutive nulls form one group.
            if (groupKey == null)
            {
                if (key == null)
                {
                    groupList.Add(value);
                }
                else
                {
                    list.Add(new Grouping<TKey, TValue>(groupKey, groupList));
                    groupKey = key;
                    groupList.Clear();
                    groupList.Add(value);
                }
            }
            else if (comparer == null && groupKey.Equals(key) || comparer != null && comparer.Equals(groupKey, key))
            {
                groupList.Add(value);
            }
            else
            {
                list.Add(new Grouping<TKey, TValue>(groupKey, groupList));
                groupKey = key;
                groupList.Clear();
                groupList.Add(value);
            }
        }
        // The last open group is flushed here. An empty source yields no groups at all, rather
        // than one group with a default key.
        if (source.Any())
        {
            list.Add(new Grouping<TKey, TValue>(groupKey, groupList));
        }
        return list.AsQueryable();
    }

    public static bool IsPbGraphNode(IDw? parent)
    {
        return GetGraphNode(parent) != null;
    }

    public static IDw? GetGraphNode(IDw? parent)
    {
        return null;
    }

    /// <summary>
    /// Bare letter runs outside quotes are replaced through _graphFunMappers, so "sumforgraph *
    /// 100" becomes "gr_SumForGraph() * 100". Text inside quotes is copied as it stands.
    /// </summary>
    public static string ToPbGraphFunc(string expression)
    {
        char preChar = (char)0;
        var quoStack = new Stack<char>();
        var result = new StringBuilder();
        var ident = new StringBuilder();

        void appendIdent()
        {
            if (ident.Length > 0)
            {
                var f = ident.ToString();
                if (_graphFunMappers.TryGetValue(f, out var newFunc))
                {
                    result.Append(newFunc);
                }
                else
                {
                    result.Append(f);
                }
                ident.Clear();
            }
        }

        foreach (var c in expression)
        {
            if (c == '\'' || c == '"')
            {
                result.Append(c);
                // The matching quote closes the string unless a tilde escapes it. A different
                // quote inside a string pushes a nested level. The stack's First() is its top.
                if (quoStack.Count > 0 && quoStack.First() == c && preChar != '~')
                {
                    quoStack.Pop();
                }
                else if (quoStack.Count == 0 || preChar != '~')
                {
                    quoStack.Push(c);
                }
            }
            else if (quoStack.Count > 0)
            {
                result.Append(c);
            }
            else if (char.IsLetter(c))
            {
                ident.Append(c);
            }
            else
            {
                // Any non-letter ends the current identifier, so it is looked up and written
                // before the delimiter.
                appendIdent();
                result.Append(c);
            }
            preChar = c;
        }
        appendIdent();

        return result.ToString();
    }

    /// <summary>
    /// Turns a LIKE pattern into a range limit: "AB_%" gives "AB0" as the minimum and "ABZ" as the
    /// maximum.
    /// </summary>
    public static string ToPBBoundary(this string value, bool isMin = true)
    {
        if (isMin)
        {
            value = value.Replace("_", "0");
        }
        else
        {
            value = value.Replace("_", "Z");
        }
        return value.Replace("%", "");
    }

    /// <summary>
    /// Converts a LIKE pattern into a regex: % becomes "(.*)" and _ becomes "(.)". The escape
    /// character makes a following _ or % literal. Before any other character, the escape itself is
    /// dropped.
    /// </summary>
    public static string ToPBPattern(this string value, char escape)
    {
        var index = 0;
        var chars = value.ToCharArray();
        var sb = new StringBuilder(20);
        for (; index < chars.Length; index++)
        {
            var c = chars[index];
            switch (c)
            {
                case '%':
                    sb.Append("(.*)");
                    break;

                case '_':
                    sb.Append("(.)");
                    break;

                default:
                    if (c == escape)
                    {
                        var nextChar = chars[index + 1];
                        if (nextChar == '_' || nextChar == '%')
                        {
                            sb.Append(nextChar);
                            index++;
                        }
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        var pattern = sb.ToString();
        // Anchors are added only where the pattern does not start or end with a wildcard group. So
        // "ab%" gives "^ab(.*)" and "%b_" gives "(.*)b(.)$".
        if (!pattern.StartsWith("(") || pattern.StartsWith("(.)"))
        {
            pattern = "^" + pattern;
        }

        if (!pattern.EndsWith(")") || pattern.EndsWith("(.)"))
        {
            pattern = pattern + "$";
        }

        return pattern;
    }
}
