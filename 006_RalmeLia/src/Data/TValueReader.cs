using System;
using System.Globalization;

namespace RalmeLia.Data;

/// <summary>
/// Converts text fields with the invariant culture, so a decimal point is always '.'.
/// </summary>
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
    /// Convert.ToInt32 returns 0 for a null Value, so a null field reads as 0 and not as null.
    /// </summary>
    public int? ToInt32()
    {
        return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
    }

    public bool? ToBoolean()
    {
        return Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
    }

    public double? ToDouble()
    {
        return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
    }

    public decimal? ToDecimal()
    {
        return Convert.ToDecimal(Value, CultureInfo.InvariantCulture);
    }

    public DateTime? ToDateTime()
    {
        return Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
    }
}
