using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    /// <summary>
    /// Conversions and aggregates the DataWindow functions use on untyped values.
    /// </summary>
    internal static class DwValueExtensions
    {
        public static double ToDouble(this object value)
        {
            return value == null ? 0d : Convert.ToDouble(value);
        }

        public static bool IsDecimal(this object value, out decimal result)
        {
            if (value is decimal d)
            {
                result = d;
                return true;
            }

            result = default;
            return false;
        }

        /// <summary>
        /// Sums the non-null selected values in the type the column returns (decimal, floating or
        /// integral), and returns the total in that type.
        /// </summary>
        public static object Sum(this IEnumerable<IDwRow> source, Func<IDwRow, object> selector, Type returnType)
        {
            var type = Nullable.GetUnderlyingType(returnType) ?? returnType;
            var values = source.Select(selector).Where(m => m != null);
            if (type == typeof(decimal))
            {
                return values.Sum(Convert.ToDecimal);
            }

            if (type == typeof(double) || type == typeof(float))
            {
                return Convert.ChangeType(values.Sum(Convert.ToDouble), type);
            }

            return Convert.ChangeType(values.Sum(Convert.ToInt64), type);
        }

        /// <summary>
        /// Averages the non-null selected values: decimal for decimal columns, else double; null
        /// when there is none.
        /// </summary>
        public static object Average(this IEnumerable<IDwRow> source, Func<IDwRow, object> selector, Type returnType)
        {
            var type = Nullable.GetUnderlyingType(returnType) ?? returnType;
            var values = source.Select(selector).Where(m => m != null).ToList();
            if (values.Count == 0)
            {
                return null;
            }

            if (type == typeof(decimal))
            {
                return values.Average(Convert.ToDecimal);
            }

            return values.Average(Convert.ToDouble);
        }

        /// <summary>
        /// PowerBuilder truth values: yes/no, true/false, 1/0 (without regard to case).
        /// </summary>
        public static bool ToBoolean(this string value)
        {
            var text = value?.Trim();
            return string.Equals(text, "yes", StringComparison.OrdinalIgnoreCase)
                || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase)
                || text == "1";
        }

        /// <summary>
        /// Drops the leading punctuation of a parameter reference, e.g. ":name" gives "name".
        /// </summary>
        public static string TrimStartPunctuation(this string value)
        {
            return value == null ? null : new string(value.SkipWhile(char.IsPunctuation).ToArray());
        }

        /// <summary>
        /// Compares two parameter names without their leading punctuation and without regard to case.
        /// </summary>
        public static bool IgnoreStartPunctuationEquals(this string value, string other)
        {
            return string.Equals(value.TrimStartPunctuation(), other.TrimStartPunctuation(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
