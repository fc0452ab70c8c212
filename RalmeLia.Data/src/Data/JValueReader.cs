/*
 * Wraps one named raw value and converts it on demand to string, int, bool, double, decimal or
 * DateTime using the invariant culture, returning null from every conversion when the value is
 * null.
 */
using System;
using System.Globalization;

namespace RalmeLia.Data
{
    internal class JValueReader : IValueReader
    {
        public JValueReader(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        /// <summary>
        /// Conversions go through System.Convert, so a value of the wrong shape throws
        /// FormatException or InvalidCastException rather than returning null. With the invariant
        /// culture the string "1.5" converts to 1.5 whatever the machine's locale.
        /// </summary>
        public override string ToString()
        {
            return Value != null ? Convert.ToString(Value, CultureInfo.InvariantCulture) : null;
        }

        /// <summary>
        /// A double 2.5 converts to 2 because Convert.ToInt32 rounds halves to even, whereas the
        /// string "2.5" throws FormatException.
        /// </summary>
        public int? ToInt32()
        {
            return Value != null ? (int?)Convert.ToInt32(Value, CultureInfo.InvariantCulture) : (int?)null;
        }

        public bool? ToBoolean()
        {
            return Value != null ? (bool?)Convert.ToBoolean(Value, CultureInfo.InvariantCulture) : (bool?)null;
        }

        public double? ToDouble()
        {
            return Value != null ? (double?)Convert.ToDouble(Value, CultureInfo.InvariantCulture) : (double?)null;
        }

        public decimal? ToDecimal()
        {
            return Value != null ? (decimal?)Convert.ToDecimal(Value, CultureInfo.InvariantCulture) : (decimal?)null;
        }

        public DateTime? ToDateTime()
        {
            if (Value == null)
                return new DateTime?();
            return new DateTime?(Convert.ToDateTime(Value, CultureInfo.InvariantCulture));
        }
    }
}
