/*
 * Reads one named value, with conversions that return nullable Int32, Boolean, Double, Decimal and
 * DateTime results.
 */
namespace RalmeLia.Data
{
    internal interface IValueReader
    {
        string Name { get; }
        object Value { get; }

        string ToString();
        int? ToInt32();
        bool? ToBoolean();
        double? ToDouble();
        decimal? ToDecimal();
        System.DateTime? ToDateTime();
    }
}
