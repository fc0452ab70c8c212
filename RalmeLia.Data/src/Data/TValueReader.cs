/*
 * Holds one named field value read from tab-separated text and converts it on request with the
 * invariant culture. Each conversion returns null for a null value instead of the default that
 * Convert would give. Any other value is parsed by Convert, so text it cannot parse throws.
 */
using System;
using System.Globalization;

namespace RalmeLia.Data;

internal class TValueReader : IValueReader
{
    public TValueReader(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }

    public object Value { get; }

    public override string ToString()
    {
        return Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Convert.ToInt32 returns 0 for a null Value, so a null field is read as null before converting.
    /// </summary>
    public int? ToInt32()
    {
        if (Value == null) return null;
        return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Convert.ToBoolean on text accepts only true or false, in any case, so 1 or yes throws here,
    /// unlike the lenient XValueReader.ToBoolean.
    /// </summary>
    public bool? ToBoolean()
    {
        if (Value == null) return null;
        return Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
    }

    public double? ToDouble()
    {
        if (Value == null) return null;
        return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
    }

    public decimal? ToDecimal()
    {
        if (Value == null) return null;
        return Convert.ToDecimal(Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The text must be in a form that DateTime parsing accepts under the invariant culture.
    /// </summary>
    public DateTime? ToDateTime()
    {
        if (Value == null) return null;
        return Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
    }
}
