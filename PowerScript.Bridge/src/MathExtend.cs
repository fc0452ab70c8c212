namespace PowerScript.Bridge;

/// <summary>
/// Number functions behind PbGlobal: factorial, rounding half away from zero and truncating to a
/// number of decimal places. A null argument yields null.
/// </summary>
internal static class MathExtend
{
    /// <summary>
    /// Factorial of the whole part of v; 0 and 1 (and anything below) give 1.
    /// </summary>
    public static double? Fact(double? v)
    {
        if (v is null)
            return null;

        double result = 1;
        for (long i = 2; i <= (long)v.Value; i++)
            result *= i;
        return result;
    }

    public static double? Fact(decimal? v) => Fact((double?)v);

    public static double? Fact(long? v) => Fact((double?)v);

    /// <summary>
    /// Rounds to the given number of decimal places, halves away from zero. A decimal keeps at
    /// most 28 places, so more places leave the value as it is.
    /// </summary>
    public static decimal? Round(double? x, int? decimals)
    {
        if (x is null || decimals is null)
            return null;

        var value = (decimal)x.Value;
        if (decimals.Value > 28)
            return value;
        return Math.Round(value, decimals.Value, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Cuts x to n decimal places without rounding; a negative n cuts digits left of the point.
    /// </summary>
    public static decimal? Truncate(decimal? x, int? n)
    {
        if (x is null || n is null)
            return null;

        var value = x.Value;
        if (n.Value > 28)
            return value;

        decimal factor = 1;
        for (int i = 0; i < Math.Abs(n.Value); i++)
            factor *= 10;

        return n.Value >= 0
            ? Math.Truncate(value * factor) / factor
            : Math.Truncate(value / factor) * factor;
    }
}
