using System;

namespace DallaVo.Data
{
    /// <summary>
    /// Conversions the DataWindow functions use on untyped values.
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
        /// Compares two parameter names without their leading punctuation and without regard to case.
        /// </summary>
        public static bool IgnoreStartPunctuationEquals(this string value, string other)
        {
            return string.Equals(value.TrimStartPunctuation(), other.TrimStartPunctuation(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
