/*
 * Holds one named value taken from an XML node and converts it on request. A null value gives
 * null, and other values go through Convert with the invariant culture. ToBoolean is lenient and
 * reads text as false only for a small set of negative words.
 */
using System;
using System.Globalization;

namespace RalmeLia.Data;

internal class XValueReader : IValueReader
{
    public XValueReader(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }

    public object Value { get; }

    public string ToString()
    {
        return Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public int? ToInt32()
    {
        return Value == null ? (int?)null : Convert.ToInt32(Value, CultureInfo.InvariantCulture);
    }

    public bool? ToBoolean()
    {
        if (Value == null)
        {
            return null;
        }

        // After trimming, only 0, false and no, in any case, give false; any other text, including
        // an empty string or 1, gives true, so ' No ' is false and 'yes' is true.
        var text = ValueConvert.ToString(Value);
        text = text.Trim();
        return !text.Equals("0") && !text.Equals("false", StringComparison.OrdinalIgnoreCase) &&
               !text.Equals("no", StringComparison.OrdinalIgnoreCase);
    }

    public double? ToDouble()
    {
        return Value == null ? (double?)null : Convert.ToDouble(Value, CultureInfo.InvariantCulture);
    }

    public decimal? ToDecimal()
    {
        return Value == null ? (decimal?)null : Convert.ToDecimal(Value, CultureInfo.InvariantCulture);
    }

    public DateTime? ToDateTime()
    {
        return Value == null ? (DateTime?)null : Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
    }
}
